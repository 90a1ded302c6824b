<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.CrmSupplierLinkManModel>" %>
<input type="hidden" name="SupplierLinkManCode" value="<%= Html.Encode(Model.SupplierLinkManCode) %>" />
<input type="hidden" name="SupplierCode" value="<%= Html.Encode(Model.SupplierCode) %>" />
<p>编号 <%= Html.Encode(Model.SupplierLinkManCode) %>，供应商 <%= Html.Encode(Model.SupplierName ?? Model.SupplierCode) %></p>
<p>姓名 <input type="text" name="LinkManName" value="<%= Html.Encode(Model.LinkManName) %>" /></p>
<p>类型 <select name="LinkManType">
<% foreach (var item in (List<SelectListItem>)ViewData["LinkManType"]) { %><option value="<%= item.Value %>"<%= item.Value == Model.LinkManType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select></p>
<p>电话 <input type="text" name="Phone" value="<%= Html.Encode(Model.Phone) %>" /></p>
<p>手机 <input type="text" name="Mobile" value="<%= Html.Encode(Model.Mobile) %>" /></p>
<p>邮箱 <input type="text" name="Email" value="<%= Html.Encode(Model.Email) %>" /></p>
<p>状态 <select name="IsAvlid"><option value="0"<%= Model.IsAvlid == 0 ? " selected=\"selected\"" : "" %>>有效</option><option value="1"<%= Model.IsAvlid == 1 ? " selected=\"selected\"" : "" %>>无效</option></select></p>
