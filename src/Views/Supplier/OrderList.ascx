<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<% var list = Model.OrderList; var q = Model.OrderModel ?? new BELTETRA.NewModels.Model.Vacation.VtOrdersModel(); %>
<table id="settlementOrders" border="1">
<tr><th>订单号</th><th>产品</th><th>出发日期</th><th>团号</th><th>成人/儿童/老人</th><th>订单金额</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.OrdersCode) %></td>
<td><%= Html.Encode(item.ProduceName) %></td>
<td><%= item.LeaveDate.ToString("yyyy-MM-dd") %></td>
<td><%= Html.Encode(item.TeamNum) %></td>
<td><%= item.AdultNum %>/<%= item.ChildNum %>/<%= item.OldNum %></td>
<td><%= item.TotalAccounts.ToString("0.00") %></td>
<td><a href="<%= Url.Action("SettlementCheck", "Supplier", new { code = item.OrdersCode }) %>">结算审核</a></td>
</tr>
<% } %>
</table>
<% if (list.Count == 0) { %><p>没有待结算的订单。</p><% } %>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("QuerySettlement", "Supplier") %>?PagedIndex=<%= i %>&amp;PagedSize=10&amp;OrderModel.OrdersCode=<%= Url.Encode(q.OrdersCode) %>&amp;OrderModel.ProduceName=<%= Url.Encode(q.ProduceName) %>&amp;OrderModel.TeamNum=<%= Url.Encode(q.TeamNum) %>"><%= i %></a>
<% } %></p>
