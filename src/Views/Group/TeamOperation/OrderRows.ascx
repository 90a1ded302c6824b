<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var team = Model.TeamGroupModel; var leave = team.LeaveDate == null ? "" : team.LeaveDate.Value.ToString("yyyy-MM-dd"); var detail = ViewData["Detail"] != null; %>
<table id="orders">
<tr><th>订单号</th><th>联系人</th><th>人数</th><th>结算价</th><th>已付</th><th>状态</th><% if (!detail) { %><th>操作</th><% } %></tr>
<% foreach (var o in Model.OrderListPage) {
   var debt = o.TotalAccounts - (o.TotalPaid ?? 0);
   var print = "OrdersCode=" + Url.Encode(o.OrdersCode) + "&LinkManName=" + Url.Encode(o.LinkManName) + "&TeamNum=" + Url.Encode(o.TeamNum) + "&PeopleCount=" + o.PeopleCount
       + "&TotalAccounts=" + o.TotalAccounts + "&FrontMoney=" + o.FrontMoney + "&ProductName=" + Url.Encode(o.ProduceName) + "&Debt=" + debt
       + "&CTotalAccounts=" + Url.Encode(BELTETRA.Core.Tools.Rmb.ToCmycurD(o.TotalAccounts)) + "&MakeDate=" + o.CreateDate.ToString("yyyy-MM-dd HH:mm:ss") + "&LeaveDate=" + o.LeaveDate.ToString("yyyy-MM-dd")
       + "&TotalPaid=" + (o.TotalPaid ?? 0) + "&DistributorName=" + Url.Encode(o.DistributorName) + "&ProductCode=" + Url.Encode(o.InformationCode) + "&TramName=" + Url.Encode(team.TramName); %>
<tr><td><%: o.OrdersCode %></td><td><%: o.LinkManName %></td><td><%: o.PeopleCount %></td><td><%: o.TotalAccounts %></td><td><%: o.TotalPaid %></td><td><%: o.OperateStateName == null ? o.OperateState.ToString() : o.OperateStateName.Value %></td>
<% if (!detail) { %><td><a href="/TeamOperation/ModifyCreateClustering?code=<%: Url.Encode(o.OrdersCode) %>&amp;productCode=<%: Url.Encode(o.InformationCode) %>&amp;leaveDate=<%: leave %>">成团通知书</a>
<a href="/TeamOperation/ModifyCreateTours?code=<%: Url.Encode(o.OrdersCode) %>&amp;productCode=<%: Url.Encode(o.InformationCode) %>&amp;leaveDate=<%: leave %>">出团通知书</a>
<a href="/TeamOperation/PrintZTGroup?code=<%: Url.Encode(o.OrdersCode) %>">下载成团通知书</a>
<a href="/TeamOperation/PrintOutGroup?code=<%: Url.Encode(o.OrdersCode) %>">下载出团通知书</a>
<a href="/TeamOperation/BalanceBilling?code=<%: Url.Encode(o.OrdersCode) %>">下载余款账单</a>
<a href="/TeamOperation/PrintSingleTrip?<%: print %>">打印单程劵</a></td><% } %></tr>
<% } %>
</table>
<p>第 <%: Model.OrderListPage.PagedIndex %>/<%: Model.OrderListPage.PageCount %> 页，共 <%: Model.OrderListPage.TotalCount %> 单
<% for (int i = 1; i <= Model.OrderListPage.PageCount; i++) { %><a href="/TeamOperation/<%: detail ? "QueryTeamOrderPageDetail" : "QueryTeamOrderPage" %>?TeamGroupModel.TramNum=<%: Url.Encode(team.TramNum) %>&amp;PagedSetting.PagedIndex=<%: i %>"><%: i %></a> <% } %></p>
