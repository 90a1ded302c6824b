<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>团的订单</title></head>
<body>
<h1>团的订单</h1>
<table id="orders" border="1">
<tr><th>订单号</th><th>来源</th><th>分销商</th><th>联系人</th><th>人数</th><th>应收</th></tr>
<% foreach (var o in Model.OrdersModelList) { %>
<tr><td><a href="/TeamCheck/GetOrdersDetail?code=<%: Url.Encode(o.OrdersCode) %>"><%: o.OrdersCode %></a></td><td><%: o.OrderSourceName == null ? "" : o.OrderSourceName.Value %></td><td><%: o.DistributorName %></td><td><%: o.LinkManName %></td><td><%: o.PeopleCount %></td><td><%: o.TotalAccounts %></td></tr>
<% } %>
</table>
</body></html>
