<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CCIPSubNumberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加IP分机号</title></head>
<body>
<h1>添加IP分机号</h1>
<% using (Html.BeginForm("Insert", "CCIPSubNumber", FormMethod.Post)) { %>
<p>IP地址 <%= Html.TextBox("CCIPSubNumberModel.IPAddress") %></p>
<p>分机号 <%= Html.TextBox("CCIPSubNumberModel.SubNumber") %></p>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("GetPageList") %>">返回列表</a></p>
<% } %>
</body>
</html>
