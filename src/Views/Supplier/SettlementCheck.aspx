<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>结算审核</title></head>
<body>
<% var o = Model.OrderModel; %>
<h1>结算审核 <%= Html.Encode(o.OrdersCode) %></h1>
<p>产品：<%= Html.Encode(o.ProduceName) %>　出发日期：<%= o.LeaveDate.ToString("yyyy-MM-dd") %>　团号：<%= Html.Encode(o.TeamNum) %>
　人数：成人 <%= o.AdultNum %> 儿童 <%= o.ChildNum %> 老人 <%= o.OldNum %>　订单金额：<%= o.TotalAccounts.ToString("0.00") %></p>
<h2>资源成本</h2>
<table id="resources" border="1">
<tr><th>审核编号</th><th>资源</th><th>供应商</th><th>成本</th><th>应付</th><th>结算总额</th><th>扣减</th><th>请款</th><th>操作</th></tr>
<% foreach (var r in Model.ResourceList) { %>
<tr>
<td><%= Html.Encode(r.ResourceCheckCode) %></td>
<td><%= Html.Encode(r.ResourcesName) %></td>
<td><%= Html.Encode(r.SupplierName) %></td>
<td><%= r.IsFixed == 1 ? "固定" : "非固定" %></td>
<td><%= r.TotalPayable.ToString("0.00") %></td>
<td><%= r.TotalPrice.HasValue ? r.TotalPrice.Value.ToString("0.00") : "" %></td>
<td><%= r.TotalPocket.HasValue ? r.TotalPocket.Value.ToString("0.00") : "" %></td>
<td><%= r.IsGetMoney == 2 ? "已请款" : "未请款" %></td>
<td><a href="<%= Url.Action("SettlementRequest", "Supplier", new { resouceCode = r.ResourceCheckCode, code = o.OrdersCode }) %>">应付款项</a>
<a href="<%= Url.Action("OutSettlementRequest", "Supplier", new { resouceCode = r.ResourceCheckCode, code = o.OrdersCode }) %>">应收款项</a>
<a href="<%= Url.Action("ModifyResourceBalanceSupply", "Supplier", new { teamCode = r.TeamNum, resourceCode = r.ResourcesCode, totalPrice = r.TotalPrice, totalPocket = r.TotalPocket, resourceCheckCode = r.ResourceCheckCode, Isfix = r.IsFixed == 1 ? "1" : "0" }) %>">请款</a>
<a href="<%= Url.Action("SerachResourceBalance", "Supplier", new { teamCode = r.TeamNum, resourceCode = r.ResourcesCode, resourceCheckCode = r.ResourceCheckCode }) %>">请款记录</a>
<% if (r.IsFixed == 1) { %><a href="<%= Url.Action("ModifyResourceFixBatch", "Supplier", new { resourceCode = r.ResourcesCode, orderCode = o.OrdersCode }) %>">修改固定成本</a><% } %></td>
</tr>
<% } %>
</table>
<h2>非固定成本</h2>
<p><a href="<%= Url.Action("SearchResourceName", "Supplier", new { type = 1, orderCode = o.OrdersCode }) %>">添加非固定成本</a></p>
<div id="subCostArea"><% Html.RenderPartial("/Views/Supplier/OrderSubCList.ascx", Model); %></div>
</body></html>
