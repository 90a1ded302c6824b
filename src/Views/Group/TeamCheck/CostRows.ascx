<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<List<BELTETRA.NewModels.Model.Vacation.VtResourceCheckModel>>" %>
<table class="costs" border="1">
<tr><th>成本编号</th><th>订单号</th><th>类型</th><th>资源</th><th>供应商</th><th>币种</th><th>汇率</th><th>应付</th><th>结算总额</th><th>扣减</th><th>请款</th><th>操作</th></tr>
<% foreach (var c in Model) {
   var pay = "teamCode=" + Url.Encode(c.TeamNum) + "&resourceCode=" + Url.Encode(c.ResourcesCode) + "&totalPrice=" + (c.TotalPrice ?? c.TotalPayable) + "&totalPocket=" + (c.TotalPocket ?? 0) + "&resourceCheckCode=" + Url.Encode(c.ResourceCheckCode); %>
<tr><td><%: c.ResourceCheckCode %></td><td><%: c.OrdersCode %></td><td><%: c.ResourcesTypeValue == null ? "" : c.ResourcesTypeValue.Value %></td><td><%: c.ResourcesName %></td><td><%: c.SupplierName %></td>
<td><%: c.CurrencyValue == null ? "" : c.CurrencyValue.Value %></td><td><%: c.ExchangeRate %></td><td><%: c.TotalPayable %></td><td><%: c.TotalPrice %></td><td><%: c.TotalPocket %></td><td><%: c.IsGetMoney == 2 ? "已请款" : "未请款" %></td>
<td><a href="/TeamCheck/ModifyResourceBalanceSupply?<%: pay %>&amp;Isfix=<%: c.IsFixed %>">请款</a>
<a href="/TeamCheck/ModifyResourceBalance?<%: pay %>&amp;Isfix=<%: c.IsFixed %>">请款记录</a>
<a href="/TeamCheck/ModifyResourceTicket?<%: pay %>">机票请款</a>
<a href="/TeamCheck/OutPayModify?<%: pay %>">外购请款</a>
<% if (c.IsFixed == 1) { %><a href="/TeamCheck/ModifyResourceFix?teamCode=<%: Url.Encode(c.TeamNum) %>&amp;resourceCode=<%: Url.Encode(c.ResourcesCode) %>">修改</a>
<a href="/TeamCheck/ModifyResourceFixBatch?teamCode=<%: Url.Encode(c.TeamNum) %>&amp;resourceCode=<%: Url.Encode(c.ResourcesCode) %>">批量修改</a><% } else { %>
<a href="/TeamCheck/DeleteTeamResource?code=<%: Url.Encode(c.ResourceCheckCode) %>&amp;tramNum=<%: Url.Encode(c.TeamNum) %>">删除</a><% } %></td></tr>
<% } %>
</table>
