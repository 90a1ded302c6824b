<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<table id="orders">
<tr><th>订单号</th><th>联系人</th><th>人数</th><th>结算价</th><th>已付</th><th>状态</th></tr>
<% foreach (var o in Model.OrderListPage) { %>
<tr><td><%: o.OrdersCode %></td><td><%: o.LinkManName %></td><td><%: o.PeopleCount %></td><td><%: o.TotalAccounts %></td><td><%: o.TotalPaid %></td><td><%: o.OperateStateName == null ? o.OperateState.ToString() : o.OperateStateName.Value %></td></tr>
<% } %>
</table>
<p>第 <%: Model.OrderListPage.PagedIndex %>/<%: Model.OrderListPage.PageCount %> 页，共 <%: Model.OrderListPage.TotalCount %> 单
<% for (int i = 1; i <= Model.OrderListPage.PageCount; i++) { %><a href="/TeamPM/QueryTeamOrderPage?TeamGroupModel.TramNum=<%: Url.Encode(Model.TeamGroupModel.TramNum) %>&amp;PagedSetting.PagedIndex=<%: i %>&amp;PagedSetting.PagedSize=5"><%: i %></a> <% } %></p>
