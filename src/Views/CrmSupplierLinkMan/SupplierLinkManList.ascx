<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierLinkManQModel>" %>
<% if (ViewData["message"] != null) { %><p class="message"><%= Html.Encode(ViewData["message"]) %></p><% } %>
<table id="list" border="1">
<tr><th>编号</th><th>供应商</th><th>姓名</th><th>类型</th><th>电话</th><th>手机</th><th>邮箱</th><th>状态</th><th>操作</th></tr>
<% foreach (var item in Model.SupplierLinkManList) { %>
<tr>
<td><%= Html.Encode(item.SupplierLinkManCode) %></td>
<td><a href="<%= Url.Action("SupplierInfo", "CrmSupplier", new { code = item.SupplierCode, detailTab = "0" }) %>"><%= Html.Encode(item.SupplierName ?? item.SupplierCode) %></a></td>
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
<p>共 <%= Model.SupplierLinkManList.TotalCount %> 条，显示前 <%= Model.SupplierLinkManList.Count %> 条 <a href="<%= Url.Action("SupplierLinkMan", "CrmSupplierLinkMan") %>">返回联系人列表</a></p>
