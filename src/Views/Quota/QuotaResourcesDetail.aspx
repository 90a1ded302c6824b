<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存资源</title></head>
<body>
<h1>库存 <%= Html.Encode(Model.QuotaCode) %> 的资源</h1>
<table id="resources" border="1">
<tr><th>资源编号</th><th>资源名称</th><th>类型</th><th>固定资源</th></tr>
<% foreach (var r in Model.QuotaResourcesList) { %>
<tr><td><%= Html.Encode(r.ResourcesCode) %></td><td><%= Html.Encode(r.ResourcesName) %></td><td><%= Html.Encode(r.ResourcesTypeValue) %></td><td><%= r.IsFixed == 1 ? "是" : "否" %></td></tr>
<% } %>
</table>
</body>
</html>
