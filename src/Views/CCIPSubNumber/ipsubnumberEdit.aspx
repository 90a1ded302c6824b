<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CCIPSubNumberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>编辑IP分机号</title></head>
<body>
<h1>编辑IP分机号</h1>
<% using (Html.BeginForm("Update", "CCIPSubNumber", FormMethod.Post)) { %>
<%= Html.Hidden("CCIPSubNumberModel.IPSubNumber_Id", Model.CCIPSubNumberModel.IPSubNumber_Id) %>
<p>IP地址 <%= Html.TextBox("CCIPSubNumberModel.IPAddress", Model.CCIPSubNumberModel.IPAddress) %></p>
<p>分机号 <%= Html.TextBox("CCIPSubNumberModel.SubNumber", Model.CCIPSubNumberModel.SubNumber) %></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("GetPageList") %>">返回列表</a></p>
<% } %>
</body>
</html>
