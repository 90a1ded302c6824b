<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<% var list = Model.RelationResourcesList;
   var code = Model.Supplier != null ? Model.Supplier.SupplierCode : Model.SupplierCode; %>
<table id="resources" border="1">
<tr><th>资源编号</th><th>资源名称</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.ResourcesCode) %></td><td><%= Html.Encode(item.ResourcesName) %></td><td><a href="<%= Url.Action("UpdateSupplierResources", "Resource", new { code = item.ResourcesCode }) %>">修改</a></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("AddSupplierResources", "Resource", new { supplierCode = code }) %>">添加资源</a></p>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchSupplierRelationResourcesPage", "CrmSupplier") %>?SupplierCode=<%= Url.Encode(code) %>&amp;PagedSetting.PagedIndex=<%= i %>&amp;PagedSetting.PagedSize=10"><%= i %></a>
<% } %></p>
