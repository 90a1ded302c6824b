<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.InvoiceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>开票金额</title></head>
<body>
<h1>开票金额</h1>
<p>订单 <%= Html.Encode(Request.QueryString["ordercodes"]) %> 最多可开票 <span id="sumMoney"><%= Model.SumMoney.ToString("0.00") %></span></p>
<form action="<%= Url.Action("SavaInvoiceMoney", "B2CInvoice") %>" method="post">
<input type="hidden" name="ordercodes" value="<%= Html.Encode(Request.QueryString["ordercodes"]) %>" />
<input type="hidden" name="detailcodes" value="<%= Html.Encode(Model.DetaiCode) %>" />
<p>抬头 <input type="text" name="DetailTitle" value="<%= Html.Encode(Model.DetailTitle) %>" /></p>
<p>开票内容 <input type="text" name="DetailItem" value="<%= Html.Encode(Model.DetailItem) %>" /></p>
<p>开票金额 <input type="text" name="Amount" value="<%= Model.SumMoney.ToString("0.00") %>" /></p>
<p><input type="submit" value="开票" /> <a href="<%= Url.Action("InvoiceIndex", "B2CInvoice") %>">返回</a></p>
</form>
</body>
</html>
