<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>修改固定成本</title></head>
<body>
<h1>修改固定成本</h1>
<table id="fixedCosts" border="1">
<tr><th>审核编号</th><th>资源</th><th>供应商</th><th>应付</th><th>结算总额</th><th>扣减</th><th>修改</th></tr>
<% foreach (var r in Model.ResourceList) { %>
<tr>
<td><%= Html.Encode(r.ResourceCheckCode) %></td>
<td><%= Html.Encode(r.ResourcesName) %></td>
<td><%= Html.Encode(r.SupplierName) %></td>
<td><%= r.TotalPayable.ToString("0.00") %></td>
<td colspan="3"><form action="<%= Url.Action("UpdateResourceFix", "Supplier") %>" method="post">
<input type="hidden" name="VtResourceCheckModel.ResourceCheckCode" value="<%= Html.Encode(r.ResourceCheckCode) %>" />
<input type="text" name="VtResourceCheckModel.TotalPrice" value="<%= r.TotalPrice %>" />
<input type="text" name="VtResourceCheckModel.TotalPocket" value="<%= r.TotalPocket %>" />
<input type="submit" value="修改" /></form></td>
</tr>
<% } %>
</table>
<% if (Model.VtResourceCheckModel != null) { var m = Model.VtResourceCheckModel; %>
<h2>批量修改（同订单同资源）</h2>
<form action="<%= Url.Action("UpdateResourceFixBatch", "Supplier") %>" method="post">
<input type="hidden" name="VtResourceCheckModel.ResourceCheckCode" value="<%= Html.Encode(m.ResourceCheckCode) %>" />
结算总额 <input type="text" name="VtResourceCheckModel.TotalPrice" value="<%= m.TotalPrice %>" />
扣减 <input type="text" name="VtResourceCheckModel.TotalPocket" value="<%= m.TotalPocket %>" />
<input type="submit" value="批量修改" />
</form>
<p><a href="<%= Url.Action("SettlementCheck", "Supplier", new { code = m.OrdersCode }) %>">返回结算审核</a></p>
<% } %>
</body></html>
