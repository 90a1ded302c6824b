<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OnlinePayQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>在线支付到账</title></head>
<body>
<h1>在线支付到账</h1>
<form action="/OnlinePay/SearchCommon" method="get"><p>订单号 <input type="text" name="OrdersCode" /> 交易号 <input type="text" name="TradeNo" />
支付渠道 <select name="PayChannel"><option value="0">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["PayChannelType"] ?? new List<SelectListItem>()) { %><option value="<%= item.Value %>"><%= item.Text %></option><% } %></select>
<input type="hidden" name="QueryIsArrive" value="9" /><input type="submit" value="查询" /></p></form>
<h2>确认中</h2>
<% Html.RenderPartial("~/Views/Financial/OnlinePay/OnlineConfirmingList.ascx", Model); %>
<h2>已确认</h2>
<% Html.RenderPartial("~/Views/Financial/OnlinePay/OnlineConfirmedList.ascx", Model); %>
<h2>查询</h2>
<% Html.RenderPartial("~/Views/Financial/OnlinePay/Query.ascx", Model); %>
</body>
</html>
