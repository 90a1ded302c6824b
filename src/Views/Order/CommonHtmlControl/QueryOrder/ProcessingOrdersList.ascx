<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<% var list = Model.OrderList; var desk = (Vacation.Controllers.Order.B2CController)ViewContext.Controller; %>
<table id="processing" border="1">
<tr><th>订单编号</th><th>产品</th><th>出发日期</th><th>联系人</th><th>手机</th><th>金额</th><th>订单状态</th><th>操作状态</th><th>下单时间</th><th>操作</th></tr>
<% foreach (var o in list) { %>
<tr><td><a href="/<%= Model.Action %>/ShowOrder?code=<%= o.OrdersCode %>"><%= o.OrdersCode %></a></td><td><%= Html.Encode(o.ProduceName) %></td><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= Html.Encode(o.LinkManName) %></td><td><%= Html.Encode(o.LinkManMobile) %></td><td><%= o.TotalAccounts.ToString("0.00") %></td><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderState", o.OrderState.ToString()).Value) %></td><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", o.OperateState.ToString()).Value) %></td><td><%= o.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= desk.QueryState(Model.Action, o.OrdersCode, o.OperateState, o.ProductType) %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount && list.PageCount > 1; i++) { %><form action="/<%= Model.Action %>/ProcessingOrderSetPage" method="post" style="display:inline"><input type="hidden" name="PagedIndex" value="<%= i %>" /><input type="submit" value="<%= i %>" /></form><% } %></p>
