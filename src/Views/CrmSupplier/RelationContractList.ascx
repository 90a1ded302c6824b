<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<% var list = Model.ContractList;
   var code = Model.Supplier != null ? Model.Supplier.SupplierCode : Model.SupplierCode; %>
<p><a href="<%= Url.Action("SupplierInitAddContract", "Contract", new { code }) %>">添加合同</a>
<a href="<%= Url.Action("SupplierAddRelationContract", "Contract", new { code }) %>" target="_blank">添加合同（弹窗）</a>
<a href="<%= Url.Action("DownLoad", "Contract", new { code }) %>">下载合同</a></p>
<table id="contracts" border="1">
<tr><th>编号</th><th>名称</th><th>开始日期</th><th>结束日期</th><th>状态</th><th>附件</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.ContractCode) %></td>
<td><%= Html.Encode(item.ContractName) %></td>
<td><%= item.StartDate.ToString("yyyy-MM-dd") %></td>
<td><%= item.EndDate.ToString("yyyy-MM-dd") %></td>
<td><%= item.State == 0 ? "有效" : "无效" %></td>
<td><% if (!string.IsNullOrEmpty(item.ContractPath)) { %><a href="<%= Html.Encode(item.ContractPath) %>">下载</a><% } %></td>
<td><a href="<%= Url.Action("EditSupplier", "Contract", new { code = item.ContractCode }) %>">修改</a>
<form action="<%= Url.Action("SupplierSetState", "Contract") %>" method="post" style="display:inline">
<input type="hidden" name="code" value="<%= Html.Encode(item.ContractCode) %>" />
<input type="hidden" name="state" value="<%= item.State %>" />
<input type="submit" value="<%= item.State == 0 ? "设为无效" : "设为有效" %>" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("GetContractByDistributorsCodePage", "CrmSupplier") %>?SupplierCode=<%= Url.Encode(code) %>&amp;PagedSetting.PagedIndex=<%= i %>&amp;PagedSetting.PagedSize=10"><%= i %></a>
<% } %></p>
