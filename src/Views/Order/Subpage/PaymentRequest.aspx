<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>门票请款</title></head>
<body>
<h1>门票请款</h1>
<p>请款单号 <span id="balanceCode"><%: ViewData["BalanceCode"] %></span>，团号 <%: ViewData["TeamCode"] %></p>
<p><a href="/TeamTicket/PaymentRequest?code=<%: Url.Encode((string)ViewData["BalanceCode"]) %>&amp;teamCode=<%: Url.Encode((string)ViewData["TeamCode"]) %>">打印请款单</a></p>
</body></html>
