<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OnlinePayQModel>" %>
<table border="1"><tr><th>订单号</th><th>交易号</th><th>支付渠道</th><th>金额</th><th>支付时间</th><th>状态</th><th></th></tr>
<% foreach (var item in Model.QueryList) { %><tr><td><%= item.OrdersCode %></td><td><%= Html.Encode(item.TradeNo) %></td><td><%= Html.Encode(item.PayChannelName) %></td><td><%= item.PayMoney.ToString("0.00") %></td><td><%= item.PayDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(item.IsArriveName) %></td><td><a href="/OnlinePay/DetailCommon?PayNewOrderId=<%= item.Id %>&amp;IsArrive=<%= item.IsArrive %>">详情</a></td></tr><% } %>
</table>

