<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<% var list = (BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>)ViewData["List"];
   var page = (string)ViewData["Page"];
   var desk = ViewContext.Controller as Vacation.Controllers.Order.B2CController; %>
<table class="orders" border="1">
<tr><th>订单号</th><th>产品</th><th>出发日期</th><th>联系人</th><th>手机</th><th>总额</th><th>已付</th><th>订单状态</th><th>操作状态</th><th>操作</th></tr>
<% foreach (var o in list) { %>
<tr>
<td><a href="/<%= Model.Action %>/ShowOrder?code=<%= Url.Encode(o.OrdersCode) %>"><%= Html.Encode(o.OrdersCode) %></a></td>
<td><%= Html.Encode(o.ProduceName) %></td>
<td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td>
<td><%= Html.Encode(o.LinkManName) %></td>
<td><%= Html.Encode(o.LinkManMobile) %></td>
<td><%= o.TotalAccounts.ToString("0.00") %></td>
<td><%= (o.TotalPaid ?? 0).ToString("0.00") %></td>
<td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderState", o.OrderState.ToString()).Value) %></td>
<td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", o.OperateState.ToString()).Value) %></td>
<td><%= desk == null ? "" : desk.QueryState(Model.Action, o.OrdersCode, o.OperateState, o.ProductType) %></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% if (!string.IsNullOrEmpty(page)) for (int i = 1; i <= list.PageCount; i++) { %>
<form action="/<%= Model.Action %>/<%= page %>" method="post" style="display:inline"><input type="hidden" name="PagedIndex" value="<%= i %>" /><input type="submit" value="<%= i %>" /></form>
<% } %></p>
