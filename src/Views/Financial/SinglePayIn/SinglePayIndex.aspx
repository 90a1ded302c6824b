<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>单团缴款确认</title></head>
<body>
<h1>单团缴款确认</h1>
<form action="/SinglePayIn/SearchSinglePayIn" method="get"><p>缴款单号 <input type="text" name="PayInCode" value="<%= Html.Encode(Model.PayInCode) %>" />
渠道 <select name="ChannelType"><option value="0">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["ChannelType"] ?? new List<SelectListItem>()) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
<input type="submit" value="查询" /></p></form>
<h2>待确认单据</h2>
<% Html.RenderPartial("~/Views/Financial/SinglePayIn/SingleConfirmingList.ascx", Model); %>
<h2>待确认收款</h2>
<% Html.RenderPartial("~/Views/Financial/SinglePayIn/MoneyConfirmingList.ascx", Model); %>
<h2>已确认收款</h2>
<% Html.RenderPartial("~/Views/Financial/SinglePayIn/MoneyConfirmedList.ascx", Model); %>
<h2>查询</h2>
<% Html.RenderPartial("~/Views/Financial/SinglePayIn/Query.ascx", Model); %>
</body>
</html>
