<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>缴款单</title></head>
<body>
<h1>缴款单 <%= Model.PayInCode %></h1>
<table border="1"><tr><th>订单号</th><th>团号</th><th>线路</th><th>出行日期</th><th>人数</th><th>总应收</th><th>本次缴款</th><th>签单员</th></tr>
<% foreach (var item in Model.VtOrdersPayInList) { %><tr><td><%= item.OrdersCode %></td><td><%= item.TeamNum %></td><td><%= Html.Encode(item.ProductName) %></td><td><%= item.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= item.Headcount %></td><td><%= item.TotalAccounts %></td><td><%= item.ReceiveRefundSum %></td><td><%= Html.Encode(item.ChargerName) %></td></tr><% } %>
</table>
<% if (Model.PayInState == 1) { %><p>已确认到账</p><% } else { %>
<form action="/SinglePayment/ConfirmDaozhang" method="post"><input type="hidden" name="payInCode" value="<%= Model.PayInCode %>" /><input type="submit" value="确认到账" /></form><% } %>
<p><a href="/SinglePayment/SearchPayIn">返回</a></p>
</body>
</html>
