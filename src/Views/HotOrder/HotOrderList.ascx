<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotOrderQModel>" %>
<table border="1" class="HotOrderList">
<tr><th>订单编号</th><th>产品</th><th>价格</th><th>数量</th><th>联系人</th><th>出发日期</th><th>订单状态</th><th>操作</th></tr>
<% foreach (var item in Model.OrdersDetailModelList) { %>
<tr><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.ProduceName) %></td><td><%= Html.Encode(item.PriceName) %> <%= item.UnitPrice %></td><td><%= item.Quantity %></td>
<td><%= Html.Encode(item.LinkManName) %></td><td><%= item.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= Html.Encode(item.OrderStateName) %></td>
<td><a href="/HotOrder/OrderDetail?OrdersCode=<%= Url.Encode(item.OrdersCode) %>">详情</a></td></tr>
<% } %>
</table>
<% if (Model.OrdersDetailModelList.Count == 0) { %><p>没有符合条件的订单</p><% } %>
