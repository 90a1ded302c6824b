<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>补单</title></head>
<body>
<h1>补单 <%= Html.Encode(Model.OrderModel.OrdersCode) %></h1>
<p>明细类型 <select name="OrderDetailsOnlyType"><% foreach (var i in (List<SelectListItem>)ViewData["OrderDetailsOnlyType"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
附加产品类型 <select name="AdditionalProductType"><% foreach (var i in (List<SelectListItem>)ViewData["AdditionalProductType"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select></p>
<table border="1" class="subjoin">
<tr><th>产品编号</th><th>附加产品</th></tr>
<% foreach (var p in Model.SubjoinProductModelList) { %><tr><td><%= Html.Encode(p.SubjoinProductCode) %></td><td><%= Html.Encode(p.SubjoinProductName) %></td></tr><% } %>
</table>
</body>
</html>
