<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<table id="subCosts" border="1">
<tr><th>审核编号</th><th>资源</th><th>供应商</th><th>应付</th><th>操作</th></tr>
<% foreach (var r in Model.ResourceList.Where(a => a.IsFixed == 2)) { %>
<tr>
<td><%= Html.Encode(r.ResourceCheckCode) %></td>
<td><%= Html.Encode(r.ResourcesName) %></td>
<td><%= Html.Encode(r.SupplierName) %></td>
<td><%= r.TotalPayable.ToString("0.00") %></td>
<td><a href="<%= Url.Action("DeleteTeamResource", "Supplier", new { code = r.ResourceCheckCode, tramNum = Model.OrderModel.OrdersCode }) %>">删除</a></td>
</tr>
<% } %>
</table>
<p><a href="<%= Url.Action("SettlementCheck", "Supplier", new { code = Model.OrderModel.OrdersCode }) %>">返回结算审核</a></p>
