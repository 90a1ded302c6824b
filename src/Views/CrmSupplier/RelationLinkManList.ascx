<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<% var list = Model.LinkManList;
   var code = Model.Supplier != null ? Model.Supplier.SupplierCode : Model.SupplierCode; %>
<p><a href="<%= Url.Action("InitAddSupplierLinkMan", "CrmSupplierLinkMan", new { supplierCode = code }) %>">添加联系人</a>
<a href="<%= Url.Action("InitAjaxAddSupplierLinkMan", "CrmSupplierLinkMan", new { supplierCode = code }) %>" target="_blank">添加联系人（弹窗）</a></p>
<table id="linkmen" border="1">
<tr><th>编号</th><th>姓名</th><th>类型</th><th>电话</th><th>手机</th><th>邮箱</th><th>状态</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.SupplierLinkManCode) %></td>
<td><%= Html.Encode(item.LinkManName) %></td>
<td><%= Html.Encode(item.LinkManTypeValue) %></td>
<td><%= Html.Encode(item.Phone) %></td>
<td><%= Html.Encode(item.Mobile) %></td>
<td><%= Html.Encode(item.Email) %></td>
<td><%= item.IsAvlid == 0 ? "有效" : "无效" %></td>
<td><a href="<%= Url.Action("Edite", "CrmSupplierLinkMan", new { code = item.SupplierLinkManCode }) %>">修改</a>
<a href="<%= Url.Action("AjaxEdite", "CrmSupplierLinkMan", new { code = item.SupplierLinkManCode }) %>" target="_blank">修改（弹窗）</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("GetLinkManBySupplierCodePage", "CrmSupplier") %>?SupplierCode=<%= Url.Encode(code) %>&amp;PagedSetting.PagedIndex=<%= i %>&amp;PagedSetting.PagedSize=10"><%= i %></a>
<% } %></p>
