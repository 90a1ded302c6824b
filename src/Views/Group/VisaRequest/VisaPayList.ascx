<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<table id="balances">
<tr><th>请款单号</th><th>资源</th><th>订单号</th><th>供应商</th><th>请款金额</th><th>汇率</th><th>结算方式</th><th>状态</th><th>请款日期</th></tr>
<% var modes = (ViewData["FinanceInOutMode"] as List<SelectListItem>) ?? new List<SelectListItem>();
   foreach (var b in Model.ResourceBalanceList) { var mode = modes.FirstOrDefault(m => m.Value == b.BalanceType.ToString()); %>
<tr><td><%: b.ResourceDrawCode %></td><td><%: b.ResourceName ?? b.ResourceCode %></td><td><%: b.OrdersCode %></td><td><%: b.SupplierName %></td><td><%: b.DrawMoney %></td><td><%: b.ExchangeRate %></td>
<td><%: b.BalancetypeValue != null ? b.BalancetypeValue.Value : mode != null ? mode.Text : b.BalanceType.ToString() %></td><td><%: b.DrawstateValue == null ? (b.DrawState == 0 ? "待付" : "已付") : b.DrawstateValue.Value %></td><td><%: b.DrawDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<% } %>
</table>
