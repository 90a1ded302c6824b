<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierLinkManQModel>" %>
<% var code = Model.SupplierLinkMan == null ? null : Model.SupplierLinkMan.SupplierCode; %>
<form action="<%= Url.Action("AddSupplierLinkMan", "CrmSupplierLinkMan") %>" method="post">
<% if (string.IsNullOrEmpty(code)) { %>
<p>供应商编号 <input type="text" name="SupplierLinkMan.SupplierCode" /></p>
<% } else { %>
<input type="hidden" name="SupplierLinkMan.SupplierCode" value="<%= Html.Encode(code) %>" />
<p>供应商编号 <%= Html.Encode(code) %></p>
<% } %>
<p>姓名 <input type="text" name="SupplierLinkMan.LinkManName" /></p>
<p>类型 <%= Html.DropDownList("SupplierLinkMan.LinkManType", (List<SelectListItem>)ViewData["LinkManType"]) %></p>
<p>电话 <input type="text" name="SupplierLinkMan.Phone" /></p>
<p>手机 <input type="text" name="SupplierLinkMan.Mobile" /></p>
<p>邮箱 <input type="text" name="SupplierLinkMan.Email" /></p>
<p><input type="submit" value="添加" /></p>
</form>
