<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>单团收款确认</title></head>
<body>
<h1>单团收款确认</h1>
<form action="/SinglePayIns/SearchSinglePayIn" method="get"><p>缴款单号 <input type="text" name="PayInCode" value="<%= Html.Encode(Model.PayInCode) %>" />
渠道 <select name="ChannelType"><option value="0">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["ChannelType"] ?? new List<SelectListItem>()) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
<input type="submit" value="查询" /></p></form>
<p><a href="/SinglePayIns/SearchAdditionMoney">加款审核</a></p>
<% Html.RenderPartial("~/Views/Financial/SinglePayIns/Query.ascx", Model); %>
</body>
</html>
