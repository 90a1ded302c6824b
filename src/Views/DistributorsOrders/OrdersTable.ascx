<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.DistributorsOrdersQModel>" %>
<table border="1" class="orders">
<tr><th>订单编号</th><th>产品名称</th><th>客户</th><th>预定日期</th><th>订单状态</th><th>总应收</th><th>总实收</th></tr>
<% foreach (var o in Model.OrdersList) { %>
<tr><td><%= Html.Encode(o.OrdersCode) %></td><td><%= Html.Encode(o.ProduceName) %></td><td><%= Html.Encode(o.DistributorName) %></td><td><%= o.CreateDate.ToString("yyyy-MM-dd") %></td>
<td><%= Html.Encode(o.OrderStateText == null ? "" : o.OrderStateText.Value) %></td><td><%= o.TotalAccounts.ToString("0.00") %></td><td><%= (o.TotalPaid ?? 0).ToString("0.00") %></td></tr>
<% } %>
</table>
<p>第 <%= Model.OrdersList.PagedIndex %> / <%= Model.OrdersList.PageCount %> 页，共 <%= Model.OrdersList.TotalCount %> 条</p>
<% for (var i = 1; i <= Model.OrdersList.PageCount; i++) { %>
<form method="post" action="/<%= ViewContext.RouteData.Values["controller"] %>/<%= (string)ViewContext.RouteData.Values["controller"] == "DistributorsOrders" ? "OrdersListPaging" : (string)ViewData["PagingAction"] ?? "QueryPaging" %>" style="display:inline">
<input type="hidden" name="Distributors.DistributorsCode" value="<%= Html.Encode(Model.Distributors == null ? "" : Model.Distributors.DistributorsCode) %>" />
<input type="hidden" name="Distributors.CreateBy" value="<%= Model.Distributors == null ? Guid.Empty : Model.Distributors.CreateBy %>" />
<input type="hidden" name="OrdersCode" value="<%= Html.Encode(Model.OrdersCode) %>" /><input type="hidden" name="OrderState" value="<%= Model.OrderState %>" /><input type="hidden" name="PayState" value="<%= Model.PayState %>" />
<input type="hidden" name="PagedSetting.PagedIndex" value="<%= i %>" /><input type="submit" value="<%= i %>" /></form>
<% } %>
