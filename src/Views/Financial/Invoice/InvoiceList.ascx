<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.InvoiceQModel>" %>
<table border="1"><tr><th>订单号</th><th>线路</th><th>明细编号</th><th>抬头</th><th>内容</th><th>金额</th><th>发票号</th><th>开票</th></tr>
<% foreach (var item in Model.FakturierungList) { %><tr><td><%= item.OrderCode %></td><td><%= Html.Encode(item.ProduceName) %></td><td><%= item.DetaiCode %></td><td><%= Html.Encode(item.DetailTitle) %></td><td><%= Html.Encode(item.DetailItem) %></td><td><%= item.Amount.ToString("0.00") %></td><td><%= Html.Encode(item.InvoiceCode) %></td>
<td><form action="/Invoice/saveInvoice" method="post"><input type="hidden" name="Fakturierungmodel.DetailCode" value="<%= item.DetaiCode %>" /><input type="text" name="Fakturierungmodel.InvoiceCode" value="<%= Html.Encode(item.InvoiceCode) %>" />
<select name="Fakturierungmodel.Isopenbill"><option value="1"<%= item.IsOpenBill == 1 ? " selected" : "" %>>已开票</option><option value="0"<%= item.IsOpenBill == 1 ? "" : " selected" %>>未开票</option></select><input type="submit" value="保存" /></form></td></tr><% } %>
</table>
<p>第 <%= Model.FakturierungList.PagedIndex %> / <%= Model.FakturierungList.PageCount %> 页，共 <%= Model.FakturierungList.TotalCount %> 条</p>
