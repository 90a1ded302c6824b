<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<table id="added">
<tr><th>订单号</th><th>资源</th><th>供应商</th><th>人数</th><th>应付</th><th>操作</th></tr>
<% foreach (var r in Model.TeamResourceList) { %>
<tr><td><%: r.OrdersCode %></td><td><%: r.ResourcesName %></td><td><%: r.SupplierName %></td><td><%: r.AdultManNum %></td><td><%: r.TotalPayable %></td>
<td><form method="post" action="/TeamPM/DeleteTeamResource"><input type="hidden" name="code" value="<%: r.ResourceCheckCode %>" /><input type="hidden" name="tramNum" value="<%: r.TeamNum %>" /><button type="submit">删除</button></form></td></tr>
<% } %>
</table>
