<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<% var list = Model.DisposalOrderList;
   var claim = Model.Action == "OP" ? "701" : "102"; %>
<table border="1" class="DisposalOrderList">
<tr><th>订单编号</th><th>产品</th><th>联系人</th><th>手机</th><th>出发日期</th><th>总价</th><th>操作状态</th><th>下单时间</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.ProduceName) %></td><td><%= Html.Encode(item.LinkManName) %></td><td><%= Html.Encode(item.LinkManMobile) %></td>
<td><%= item.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= item.TotalAccounts %></td><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", item.OperateState.ToString()).Value) %></td><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="/<%= Model.Action %>/OpenOrder?code=<%= Url.Encode(item.OrdersCode) %>&amp;state=<%= claim %>">处理</a> <a href="/<%= Model.Action %>/ShowOrder?code=<%= Url.Encode(item.OrdersCode) %>">查看</a></td></tr>
<% } %>
</table>
<% for (var i = 1; list.PageCount > 1 && i <= list.PageCount; i++) { %>
<form action="/<%= Model.Action %>/DisposalOrderSetPage" method="post" style="display:inline"><input type="hidden" name="PagedIndex" value="<%= i %>" /><input type="submit" value="<%= i %>" /></form>
<% } %>
