<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<table id="payouts" border="1">
<tr><th>请款单号</th><th>供应商</th><th>请款金额</th><th>请款日期</th><th>状态</th><th>打印</th></tr>
<% foreach (var b in Model.ResourceBalanceList) { %>
<tr>
<td><%= Html.Encode(b.ResourceDrawCode) %></td>
<td><%= Html.Encode(b.SupplierName) %></td>
<td><%= b.DrawMoney %></td>
<td><%= b.DrawDate.ToString("yyyy-MM-dd") %></td>
<td><%= b.DrawState == 0 ? "待付" : "已付" %></td>
<td><a href="<%= Url.Action("PrintPaymentRequest", "Supplier") %>?code=<%= Url.Encode(b.OrdersCode) %>&amp;ID=<%= Url.Encode(b.ResourceDrawCode) %>" target="_blank">请款单</a></td>
</tr>
<% } %>
</table>
<p>请款合计：<%= Model.VtResourceCheckModel != null ? Model.VtResourceCheckModel.PayTotalPrice : null %></p>
