<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员预订</title></head>
<body>
<% Html.RenderPartial("ProductInfo", Model); %>
<h2>会员的订单</h2>
<table border="1"><tr><th>订单号</th><th>线路</th><th>出发日期</th><th>人数</th><th>金额</th></tr>
<% foreach (var o in Model.OrderModels) { %><tr><td><%= Html.Encode(o.OrdersCode) %></td><td><%= Html.Encode(o.ProduceName) %></td><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= o.AdultNum + o.ChildNum + o.OldNum %></td><td><%= o.TotalAccounts.ToString("0.00") %></td></tr><% } %>
</table>
<% Html.RenderPartial("BookingForm", Model, new ViewDataDictionary(ViewData) { { "CheckAction", "BookingOrderCheck" } }); %>
</body>
</html>
