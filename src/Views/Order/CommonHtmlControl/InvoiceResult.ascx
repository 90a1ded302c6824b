<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<Vacation.Controllers.Order.Invoice>" %>
<% var rows = Model.getTempList ?? new List<Vacation.Controllers.Order.temp>();
   var page = Model.PageInvoiceList ?? new BELTETRA.Core.PagedList<BELTETRA.NewModels.QModel.Vacation.InvoiceQModel>();
   Func<string, string, string> arg = (name, empty) => Url.Encode(Request[name] ?? empty); %>
<% if (Model.GetOrderModel != null) { %><p>开票明细合计 <span id="allAmount"><%= Model.GetOrderModel.Amount.ToString("0.00") %></span>，已开票 <span id="openAmount"><%= Model.GetOrderModel.SumMoney.ToString("0.00") %></span></p><% } %>
<form action="<%= Url.Action("GetSumMoney", "B2CInvoice") %>" method="get">
<input type="hidden" name="SumMoney" value="0" />
<table id="invoices" border="1">
<tr><th>选择</th><th>订单号</th><th>产品</th><th>订单金额</th><th>订单状态</th><th>付款状态</th><th>开票明细（抬头 / 内容 / 金额 / 是否已开票）</th><th>操作</th></tr>
<% foreach (var row in rows) { var order = row.getInvoiceList; %>
<tr>
<td><input type="checkbox" name="ordercodes" value="<%= order.OrderCode %>" /></td>
<td><%= Html.Encode(order.OrderCode) %></td>
<td><%= Html.Encode(order.ProduceName) %></td>
<td><%= order.TotalAccounts.ToString("0.00") %></td>
<td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderState", order.OrderState.ToString()).Value) %></td>
<td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("PayStateBak", order.PayState.ToString()).Value) %></td>
<td><% foreach (var line in row.getInvoiceQList ?? new List<BELTETRA.NewModels.QModel.Vacation.InvoiceQModel>()) { %>
<div><% if (line.IsOpenBill != 1) { %><input type="checkbox" name="detailcodes" value="<%= order.OrderCode %>_<%= line.DetaiCode %>" /><% } %>
<%= Html.Encode(line.DetailTitle) %> / <%= Html.Encode(line.DetailItem) %> / <%= line.Amount.ToString("0.00") %> / <%= line.IsOpenBill == 1 ? "已开票" : "未开票" %></div>
<% } %></td>
<td><a href="<%= Url.Action("InitInvoice", "B2CInvoice", new { code = order.OrderCode }) %>">发票信息</a></td>
</tr>
<% } %>
</table>
<p>开票内容 <input type="text" name="DetailItem" /> 抬头 <input type="text" name="DetailTitle" /> <input type="submit" value="合计可开票金额" /></p>
</form>
<p>共 <%= page.TotalCount %> 条，第 <%= page.PagedIndex %>/<%= page.PageCount %> 页
<% for (int i = 1; i <= page.PageCount; i++) { %>
<a href="<%= Url.Action("SearchResult", "B2CInvoice") %>?PagedIndex=<%= i %>&amp;OrderCode=<%= arg("OrderCode", "") %>&amp;OrderState=<%= arg("OrderState", "-1") %>&amp;PayState=<%= arg("PayState", "-1") %>&amp;IsOpenBill=<%= arg("IsOpenBill", "-1") %>&amp;DetailItem=<%= arg("DetailItem", "-1") %>"><%= i %></a>
<% } %></p>
