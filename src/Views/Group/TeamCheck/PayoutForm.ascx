<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var c = Model.VtResourceCheckModel; var b = Model.ResourceBalance ?? new BELTETRA.NewModels.Model.Vacation.VtResourceBalanceModel(); %>
<% if (c == null) { %><p id="noResource">资源不存在</p><% } else { %>
<table id="cost" border="1">
<tr><th>团号</th><td><%: c.TeamNum %></td><th>成本编号</th><td><%: c.ResourceCheckCode %></td></tr>
<tr><th>资源</th><td><%: c.ResourcesCode %> <%: c.ResourcesName %></td><th>供应商</th><td><%: c.SupplierName %></td></tr>
<tr><th>结算总额</th><td><%: c.TotalPrice %></td><th>扣减</th><td><%: c.TotalPocket %></td></tr>
<tr><th>已请款（待付）</th><td id="payTotalPrice"><%: c.PayTotalPrice %></td><th>可请款</th><td id="drawMoney"><%: b.DrawMoney %></td></tr>
</table>
<% if (Model.ResourceListTicket.Count > 0) { %><h2>该资源的成本</h2><% Html.RenderPartial("/Views/Group/TeamCheck/CostRows.ascx", Model.ResourceListTicket); } %>
<h2>请款记录</h2>
<% Html.RenderPartial("/Views/Group/TeamCheck/BalanceRows.ascx", Model); %>
<form action="/TeamCheck/<%: ViewData["PayAction"] %>" method="post">
<input type="hidden" name="ResourceBalance.TeamNum" value="<%: c.TeamNum %>" /><input type="hidden" name="ResourceBalance.ResourceCode" value="<%: c.ResourcesCode %>" />
<input type="hidden" name="ResourceBalance.ResourceCheckCode" value="<%: c.ResourceCheckCode %>" /><input type="hidden" name="ResourceBalance.isFix" value="<%: b.isFix %>" />
<input type="hidden" name="ResourceBalance.TotalPrice" value="<%: c.TotalPrice %>" /><input type="hidden" name="ResourceBalance.TotalPocket" value="<%: c.TotalPocket %>" />
结算方式 <select name="ResourceBalance.BalanceType"><% foreach (var i in (List<SelectListItem>)ViewData["FinanceInOutMode"]) { %><option value="<%: i.Value %>"><%: i.Text %></option><% } %></select>
请款金额 <input type="text" name="ResourceBalance.DrawMoney" value="<%: b.DrawMoney %>" /> 汇率 <input type="text" name="ResourceBalance.ExchangeRate" value="<%: b.ExchangeRate %>" />
<input type="submit" value="请款" />
</form>
<% } %>
