<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存使用的资源</title></head>
<body>
<h1>库存 <%= Html.Encode(Model.QuotaCode) %> 使用的资源</h1>
<table id="resources" border="1">
<tr><th>编号</th><th>名称</th><th>供应商</th><th>固定</th><th>成人底价</th></tr>
<% foreach (var item in Model.QuotaResourcesList) { %>
<tr<%= item.ResourcesCode == Model.ResourcesCode ? " class=\"current\"" : "" %>><td><%= Html.Encode(item.ResourcesCode) %></td><td><%= Html.Encode(item.ResourcesName) %></td><td><%= Html.Encode(item.SupplierName ?? item.Supplier) %></td>
<td><%= item.IsFixed == 1 ? "是" : "否" %></td><td><%= item.ReservePrice.ToString("0.00") %></td></tr>
<% } %>
</table>
</body>
</html>
