<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<table id="balances" border="1">
<tr><th>请款单号</th><th>团号</th><th>成本编号</th><th>供应商</th><th>请款金额</th><th>汇率</th><th>状态</th><th>请款日期</th><th>操作</th></tr>
<% foreach (var b in Model.ResourceBalanceList) { %>
<tr><td><%: b.ResourceDrawCode %></td><td><%: b.TeamNum %></td><td><%: b.ResourceCheckCode %></td><td><%: b.SupplierName %></td><td><%: b.DrawMoney %></td><td><%: b.ExchangeRate %></td><td><%: b.DrawState == 0 ? "待付" : "已付" %></td><td><%: b.DrawDate.ToString("yyyy-MM-dd") %></td>
<td><a href="/TeamCheck/PaymentRequest?code=<%: Url.Encode(b.ResourceDrawCode) %>&amp;teamCode=<%: Url.Encode(b.TeamNum) %>">请款单</a></td></tr>
<% } %>
</table>
