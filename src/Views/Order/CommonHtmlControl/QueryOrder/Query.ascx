<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<table border="1" class="QueryOrderList">
<tr><th>订单编号</th><th>产品</th><th>联系人</th><th>手机</th><th>出发日期</th><th>总价</th><th>订单状态</th><th>下单时间</th><th>操作</th></tr>
<% foreach (var item in Model.QueryOrderList) { %>
<tr><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.ProduceName) %></td><td><%= Html.Encode(item.LinkManName) %></td><td><%= Html.Encode(item.LinkManMobile) %></td>
<td><%= item.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= item.TotalAccounts %></td><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderState", item.OrderState.ToString()).Value) %></td><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="/<%= Model.Action %>/ShowOrder?code=<%= Url.Encode(item.OrdersCode) %>">查看</a></td></tr>
<% } %>
</table>
<% if (Model.QueryOrderList.Count == 0) { %><p>没有符合条件的订单</p><% } %>
<p>共 <%= Model.QueryOrderList.TotalCount %> 单，第 <%= Model.QueryOrderList.PagedIndex %> / <%= Model.QueryOrderList.PageCount %> 页</p>
