<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var o = Model.OrdersModel; %>
<% if (ViewData["message"] != null) { %><p id="message"><%: ViewData["message"] %></p><% } %>
<table id="order">
<tr><th>订单号</th><td><%: o.OrdersCode %></td><th>团号</th><td><%: o.TeamNum %></td><th>团名</th><td><%: Model.TeamGroupModel.TramName %></td></tr>
<tr><th>线路</th><td><%: Model.ProductName %></td><th>出团日期</th><td><%: Model.LeaveDate %></td><th>制作日期</th><td><%: Model.MakeDate %></td></tr>
<tr><th>联系人</th><td><%: o.LinkManName %></td><th>人数</th><td><%: o.PeopleCount %></td><th>订单状态</th><td id="state"><%: o.OperateState %></td></tr>
<tr><th>结算价</th><td><%: o.TotalAccounts %></td><th>大写</th><td><%: Model.TotalAccounts %></td><th>尾款</th><td id="debt"><%: Model.Debt %></td></tr>
</table>
