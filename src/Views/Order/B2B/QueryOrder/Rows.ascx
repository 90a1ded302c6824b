<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>>" %>
<% var action = (string)ViewData["Action"]; var desk = (Vacation.Controllers.Order.B2BController)ViewContext.Controller; %>
<table border="1">
<tr><th>订单编号</th><th>产品</th><th>客户</th><th>联系人</th><th>出团日期</th><th>人数</th><th>应收</th><th>已付</th><th>操作状态</th><th>下单时间</th><th>操作</th></tr>
<% foreach (var o in Model) { %>
<tr><td><a href="/<%= action %>/ShowOrder?code=<%= Url.Encode(o.OrdersCode) %>"><%= Html.Encode(o.OrdersCode) %></a></td><td><%= Html.Encode(o.ProduceName) %></td><td><%= Html.Encode(o.DistributorsName) %></td><td><%= Html.Encode(o.LinkManName) %></td>
<td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= o.AdultNum + o.ChildNum + o.OldNum %></td><td><%= o.TotalAccounts.ToString("0.00") %></td><td><%= (o.TotalPaid ?? 0).ToString("0.00") %></td>
<td><%= o.OperateState %> <%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", o.OperateState.ToString()).Value) %></td><td><%= o.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><%= desk.QueryState(action, o.OrdersCode, o.OperateState, o.ProductType) %></td></tr>
<% } %>
</table>
<% if (ViewData["Event"] != null) { %>
<p>共 <%= Model.TotalCount %> 条 第 <%= Model.PagedIndex %>/<%= Model.PageCount %> 页
<% for (var i = 1; i <= Model.PageCount; i++) { %> <a href="/<%= action %>/<%= ViewData["Event"] %>?PageIndex=<%= i %>"><%= i %></a><% } %></p>
<% } %>
