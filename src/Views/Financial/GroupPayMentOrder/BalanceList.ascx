<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.FinancialQModel.ResourceBalanceQModel>" %>
<% var m = Model.ResourceBalanceModel; var list = m.ResourceBalanceList; %>
<table id="balances" border="1">
<tr><th>请款单号</th><th>团号</th><th>订单</th><th>供应商</th><th>金额</th><th>结算方式</th><th>融资类型</th><th>资金类型</th><th>付款状态</th><th>请款人</th><th>请款时间</th><th>操作</th></tr>
<% foreach (var b in list) { %>
<tr>
<td><%= Html.Encode(b.ResourceDrawCode) %></td>
<td><%= Html.Encode(b.TeamNum) %></td>
<td><%= Html.Encode(b.OrdersCode) %></td>
<td><%= Html.Encode(b.SupplierName) %></td>
<td><%= (b.DrawMoney ?? 0).ToString("0.00") %></td>
<td><%= b.BalancetypeValue == null ? "" : Html.Encode(b.BalancetypeValue.Value) %></td>
<td><%= b.FinancingtypeValue == null ? "" : Html.Encode(b.FinancingtypeValue.Value) %></td>
<td><%= b.FundtypeValue == null ? "" : Html.Encode(b.FundtypeValue.Value) %></td>
<td><%= b.DrawstateValue == null ? "" : Html.Encode(b.DrawstateValue.Value) %></td>
<td><%= Html.Encode(b.CreateByName) %></td>
<td><%= b.DrawDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="<%= Url.Action("InitViewPage", "GroupPayMentOrder", new { code = b.ResourceDrawCode, back = 0 }) %>">查看</a>
<% if (b.DrawState == 0) { %><form action="<%= Url.Action("PayAction", "GroupPayMentOrder") %>" method="post" style="display:inline"><input type="hidden" name="code" value="<%= Html.Encode(b.ResourceDrawCode) %>" /><input type="hidden" name="drawMoney" value="<%= (b.DrawMoney ?? 0).ToString("0.00") %>" /><input type="submit" value="付款" /></form><% } %>
<a href="<%= Url.Action("Print", "GroupPayMentPrint", new { ResourceDrawCode = b.ResourceDrawCode }) %>">打印</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("InitPage", "GroupPayMentOrder") %>?ResourceBalanceModel.ResourceDrawCode=<%= Url.Encode(m.ResourceDrawCode) %>&amp;ResourceBalanceModel.SupplierName=<%= Url.Encode(m.SupplierName) %>&amp;ResourceBalanceModel.TeamNum=<%= Url.Encode(m.TeamNum) %>&amp;ResourceBalanceModel.DrawState=<%= m.DrawState %>&amp;ResourceBalanceModel.FinancingType=<%= m.FinancingType %>&amp;ResourceBalanceModel.PayType=<%= m.PayType %>&amp;ResourceBalanceModel.FundType=<%= m.FundType %>&amp;PagedSetting.PagedIndex=<%= i %>&amp;PagedSetting.PagedSize=10"><%= i %></a>
<% } %></p>
