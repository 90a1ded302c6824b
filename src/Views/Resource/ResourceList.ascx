<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var list = Model.HotResourcesList;
   var search = Model.HotResources ?? new BELTETRA.NewModels.Model.Vacation.HotResourcesModel();
   var types = (List<SelectListItem>)ViewData["ResourcesType"];
   var currencies = (List<SelectListItem>)ViewData["CurrencyType"]; %>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>供应商</th><th>类型</th><th>固定</th><th>币种</th><th>汇率</th><th>成人底价</th><th>儿童价</th><th>老人价</th><th>订金</th><th>状态</th><th>操作</th></tr>
<% foreach (var item in list) {
     var type = types.FirstOrDefault(t => t.Value == item.ResourcesType.ToString());
     var currency = currencies.FirstOrDefault(t => t.Value == item.CurrencyType.ToString()); %>
<tr>
<td><%= Html.Encode(item.ResourcesCode) %></td>
<td><%= Html.Encode(item.ResourcesName) %></td>
<td><%= Html.Encode(item.SupplierName ?? item.Supplier) %></td>
<td><%= type == null ? "" : Html.Encode(type.Text) %></td>
<td><%= item.IsFixed == 1 ? "是" : "否" %></td>
<td><%= currency == null ? "" : Html.Encode(currency.Text) %></td>
<td><%= item.Exchange_rate.ToString("0.####") %></td>
<td><%= item.ReservePrice.ToString("0.00") %></td>
<td><%= item.ChildrenPrice.HasValue ? item.ChildrenPrice.Value.ToString("0.00") : "" %></td>
<td><%= item.OldManPrice.HasValue ? item.OldManPrice.Value.ToString("0.00") : "" %></td>
<td><%= item.Deposit.HasValue ? item.Deposit.Value.ToString("0.00") : "" %></td>
<td><%= item.IsValid == 3 ? "禁用" : "启用" %></td>
<td><a href="<%= Url.Action("ModifyResource", "Resource", new { Rescode = item.ResourcesCode }) %>">修改</a>
<a href="<%= Url.Action("SearchRelationProduct", "Resource", new { ResourcesCode = item.ResourcesCode }) %>">使用情况</a>
<form action="<%= Url.Action("UpdateIsAvlid", "Resource", new { id = item.ResourcesId, isValid = item.IsValid == 3 ? 2 : 3 }) %>" method="post" style="display:inline"><input type="submit" value="<%= item.IsValid == 3 ? "启用" : "禁用" %>" /></form>
<form action="<%= Url.Action("Delete", "Resource", new { id = item.ResourcesId }) %>" method="post" style="display:inline"><%= Html.AntiForgeryToken() %><input type="submit" value="删除" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchResources", "Resource") %>?PagedSetting.PagedIndex=<%= i %>&amp;HotResources.ResourcesName=<%= Url.Encode(search.ResourcesName) %>&amp;HotResources.Supplier=<%= Url.Encode(search.Supplier) %>&amp;HotResources.ResourcesType=<%= search.ResourcesType %>&amp;HotResources.IsFixed=<%= search.IsFixed %>"><%= i %></a>
<% } %></p>
