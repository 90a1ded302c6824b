<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>继续预订</title></head>
<body>
<h1>继续预订</h1>
<p>上一订单 <span id="code"><%= Html.Encode(ViewData["OrdersCode"]) %></span><% if (!string.IsNullOrEmpty((string)ViewData["Mobile"])) { %>，来电 <%= Html.Encode(ViewData["Mobile"]) %><% } %></p>
<p><a href="<%= Url.Action("SearchResult") %>">会员预订</a> <a href="<%= Url.Action("SearchCustomerResult") %>">同业预订</a> <a href="<%= Url.Action("ProductResult") %>">大客户预订</a></p>
</body>
</html>
