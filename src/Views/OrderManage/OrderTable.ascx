<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<% var desk = (string)ViewContext.RouteData.Values["controller"]; %>
<table border="1" class="orders">
<tr><th>订单编号</th><th>产品</th><th>客户</th><th>出发日期</th><th>应收</th><th>实收</th><th>付款状态</th><th>操作状态</th><th>操作</th></tr>
<% foreach (var o in Model.OrderList) { %>
<tr><td><a href="/OrderManage/InitManagePage?code=<%= Url.Encode(o.OrdersCode) %>"><%= Html.Encode(o.OrdersCode) %></a></td>
<td><%= Html.Encode(o.ProduceName) %></td><td><%= Html.Encode(o.DistributorsName) %></td><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td>
<td><%= o.TotalAccounts.ToString("0.00") %></td><td><%= (o.TotalPaid ?? 0).ToString("0.00") %></td>
<td><%= Html.Encode(o.PayStateName == null ? "" : o.PayStateName.Value) %></td>
<td class="state"><%= o.OperateState %> <%= Html.Encode(o.OperateStateName == null ? "" : o.OperateStateName.Value) %></td>
<td><a href="/<%= desk %>/GetOrder?code=<%= Url.Encode(o.OrdersCode) %>&amp;state=<%= o.OperateState %>">领用</a>
<%= Vacation.Controllers.Order.B2B.B2BSignBillQueryController.QueryState(desk, o.OrdersCode, o.OperateState) %></td></tr>
<% } %>
</table>
<p>第 <%= Model.OrderList.PagedIndex %> / <%= Model.OrderList.PageCount %> 页，共 <%= Model.OrderList.TotalCount %> 条</p>
<% var paging = ((string)ViewData["paging"] ?? "").Split('?');
   if (paging.Length == 2) { %><form method="post" action="<%= Url.Action(paging[0]) %>"><p>
<% foreach (var key in Request.QueryString.AllKeys.Concat(Request.Form.AllKeys).Where(k => k != null && k != paging[1]).Distinct()) { %><input type="hidden" name="<%= Html.Encode(key) %>" value="<%= Html.Encode(Request[key]) %>" /><% } %>
<% for (int i = 1; i <= Model.OrderList.PageCount; i++) { %><button type="submit" name="<%= paging[1] %>" value="<%= i %>"><%= i %></button> <% } %></p></form><% } %>
