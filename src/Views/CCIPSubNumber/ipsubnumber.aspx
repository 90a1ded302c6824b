<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CCIPSubNumberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>IP分机号</title></head>
<body>
<h1>IP分机号</h1>
<% using (Html.BeginForm("GetPageList", "CCIPSubNumber", FormMethod.Get)) { %>
<p>IP地址 <%= Html.TextBox("CCIPSubNumberModel.IPAddress", Model.CCIPSubNumberModel == null ? null : Model.CCIPSubNumberModel.IPAddress) %>
分机号 <%= Html.TextBox("CCIPSubNumberModel.SubNumber", Model.CCIPSubNumberModel == null ? null : Model.CCIPSubNumberModel.SubNumber) %>
<input type="submit" value="查询" /> <a href="<%= Url.Action("InitPage") %>">添加</a></p>
<% } %>
<% Html.RenderPartial("ipsubnumberList", Model); %>
</body>
</html>
