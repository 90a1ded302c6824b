<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>预订成功</title></head>
<body>
<h1>预订成功</h1>
<p>订单号 <span id="code"><%= Html.Encode(Model.orderSuccessCode) %></span></p>
<% if (Model.orderType == 1) { %><p>会员 <%= Html.Encode(Model.MemberModel.CnName) %> <%= Html.Encode(Model.MemberModel.Mobile) %></p><% } %>
<% if (!string.IsNullOrEmpty(Model.DistributorCode)) { %><p>客户 <%= Html.Encode(Model.DistributorCode) %></p><% } %>
<p><a href="<%= Url.Action("ContinueBooking") %>?mobile=<%= Url.Encode(Model.MemberModel.Mobile) %>&amp;orderscode=<%= Url.Encode(Model.orderSuccessCode) %>">继续预订</a></p>
</body>
</html>
