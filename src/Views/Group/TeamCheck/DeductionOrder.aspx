<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>订单明细</title></head>
<body>
<h1>订单明细</h1>
<table id="details" border="1">
<tr><th>订单号</th><th>联系人</th><th>名称</th><th>单价</th><th>数量</th><th>金额</th></tr>
<% foreach (var d in Model.VtOrdersDetailTypeList) { %>
<tr><td><%: d.OrdersCode %></td><td><%: d.LinkManName %></td><td><%: d.PriceName %></td><td><%: d.UnitPrice %></td><td><%: d.Quantity %></td><td><%: d.Amount %></td></tr>
<% } %>
</table>
</body></html>
