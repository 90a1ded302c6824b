<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Vacation.Controllers.Order.Invoice>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单发票</title></head>
<body>
<h1>订单发票</h1>
<form action="<%= Url.Action("SearchResult", "B2CInvoice") %>" method="get">
<input type="hidden" name="PagedIndex" value="1" />
<p>订单号 <input type="text" name="OrderCode" />
订单状态 <select name="OrderState"><option value="-1">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["OrderStateType"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
付款状态 <select name="PayState"><option value="-1">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["PayState"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
是否开票 <select name="IsOpenBill"><option value="-1">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["IsOpenBill"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
开票内容 <input type="text" name="DetailItem" />
<input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/InvoiceResult.ascx", Model); %>
</body>
</html>
