<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.InvoiceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>财务开票</title></head>
<body>
<h1>财务开票</h1>
<form action="/Invoice/SearchInvoice" method="get"><p>订单号 <input type="text" name="OrderCode" value="<%= Html.Encode(Model.OrderCode) %>" />
是否已开票 <select name="IsOpenBill"><option value="-1">全部</option><option value="0"<%= Model.IsOpenBill == 0 ? " selected" : "" %>>未开票</option><option value="1"<%= Model.IsOpenBill == 1 ? " selected" : "" %>>已开票</option></select>
页 <input type="text" name="PagedSetting.PagedIndex" value="<%= Model.PagedSetting.PagedIndex %>" /> <input type="submit" value="查询" /></p></form>
<% Html.RenderPartial("~/Views/Financial/Invoice/InvoiceList.ascx", Model); %>
</body>
</html>
