<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.SubOrdersQModel>" %>
<% var list = Model.PageSubOrdersList; %>
<table id="count" border="1">
<tr><th>订单号</th><th>排期团号</th><th>操作员</th><th>部门</th><th>附加产品名称</th><th>总金额</th><th>出团时间</th><th>成交时间</th><th>来源</th><th>客户名称</th><th>产品名称</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.OrderCode) %></td>
<td><%= Html.Encode(item.TeamNum) %></td>
<td><%= Html.Encode(item.Name) %></td>
<td><%= Html.Encode(item.DepartmentName) %></td>
<td><%= Html.Encode(item.SubOrdersName) %></td>
<td><%= item.TotalAccounts.ToString("0.00") %></td>
<td><%= item.LeaveDate == null ? "" : item.LeaveDate.Value.ToString("yyyy-MM-dd") %></td>
<td><%= item.CreateDate == null ? "" : item.CreateDate.Value.ToString("yyyy-MM-dd HH:mm") %></td>
<td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderSource", item.OrderSource.ToString()).Value) %></td>
<td><%= Html.Encode(item.CustormerName) %></td>
<td><%= Html.Encode(item.ProductName) %></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SubOrderCountIndex", "SubOrders") %>?type=0&amp;PagedSetting.PagedIndex=<%= i %>&amp;SubOrdersName=<%= Url.Encode(Request["SubOrdersName"]) %>&amp;XmlKey=<%= Url.Encode(Request["XmlKey"]) %>&amp;Deparmentcode=<%= Url.Encode(Request["Deparmentcode"]) %>&amp;OrderCode=<%= Url.Encode(Request["OrderCode"]) %>"><%= i %></a>
<% } %></p>
