<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>出团须知</title></head>
<body>
<% var h = Model.HotInformation; %>
<% if (h == null) { %><p id="error">没有找到该产品。</p><% } else { %>
<h1>出团须知：<%= Html.Encode(h.InformationName) %></h1>
<p>产品编号 <%= Html.Encode(h.InformationCode) %>，行程 <%= h.TravelDays %> 天，<%= h.PaymentType == 1 ? "预付定金" : "全额支付" %>。</p>
<div id="features"><%= Html.Encode(h.Features) %></div>
<% } %>
</body>
</html>
