<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var o = Model.OrdersModel; %>
<table id="voucher">
<tr><th>订单号</th><td><%: o.OrdersCode %></td><th>团号</th><td><%: o.TeamNum %></td></tr>
<tr><th>团名</th><td><%: Model.TeamGroupModel.TramName %></td><th>线路</th><td><%: Model.ProductCode %> <%: Model.ProductName %></td></tr>
<tr><th>联系人</th><td><%: o.LinkManName %></td><th>客户</th><td><%: o.DistributorName %></td></tr>
<tr><th>人数</th><td><%: o.PeopleCount %></td><th>出团日期</th><td><%: Model.LeaveDate %></td></tr>
<tr><th>结算价</th><td><%: o.TotalAccounts %>（<%: Model.TotalAccounts %>）</td><th>订金</th><td><%: o.FrontMoney %></td></tr>
<tr><th>已付</th><td><%: o.TotalPaid %></td><th>尾款</th><td><%: Model.Debt %></td></tr>
<tr><th>制作日期</th><td><%: Model.MakeDate %></td><th></th><td></td></tr>
</table>
