<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.PayNewOrderNoModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>在线支付</title></head>
<body>
<h1>在线支付</h1>
<p>订单号 <%= Model.OrdersCode %>，<%= Html.Encode(Model.ProduceName) %>，订单金额 <%= Model.TotalAccounts.ToString("0.00") %></p>
<p>交易号 <%= Html.Encode(Model.TradeNo) %>，<%= Html.Encode(Model.PayChannelName) %>，支付金额 <%= Model.PayMoney.ToString("0.00") %>，<%= Model.PayDate.ToString("yyyy-MM-dd HH:mm") %></p>
<p>状态 <span id="state"><%= Html.Encode(Model.IsArriveName) %></span><% if (Model.ArriveDate != null) { %>，<%= Html.Encode(Model.ArriveByName) %> <%= Model.ArriveDate.Value.ToString("yyyy-MM-dd HH:mm") %> 确认<% } %></p>

<p><a href="/OnlinePay/SearchOnlinePay">返回</a></p>
</body>
</html>
