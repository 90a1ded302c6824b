<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<Vacation.Controllers.Group.VisaPayModel>" %>
<table id="payouts">
<tr><th>请款单号</th><th>供应商</th><th>请款金额</th><th>汇率</th><th>结算方式</th><th>融资类型</th><th>资金类型</th><th>状态</th><th>请款人</th><th>请款日期</th></tr>
<% foreach (var b in Model.resourceBalanceList) { %>
<tr><td><%: b.ResourceDrawCode %></td><td><%: b.SupplierName %></td><td><%: b.DrawMoney %></td><td><%: b.ExchangeRate %></td>
<td><%: b.BalancetypeValue == null ? "" : b.BalancetypeValue.Value %></td><td><%: b.FinancingtypeValue == null ? "" : b.FinancingtypeValue.Value %></td>
<td><%: b.FundtypeValue == null ? "" : b.FundtypeValue.Value %></td><td><%: b.DrawstateValue == null ? "" : b.DrawstateValue.Value %></td><td><%: b.CreateByName %></td><td><%: b.DrawDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<% } %>
</table>
