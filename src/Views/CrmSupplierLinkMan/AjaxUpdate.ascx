<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.CrmSupplierLinkManModel>" %>
<div class="popup">
<h2>修改联系人</h2>
<form action="<%= Url.Action("AjaxUpdate", "CrmSupplierLinkMan") %>" method="post">
<% Html.RenderPartial("~/Views/CrmSupplierLinkMan/UpdateFields.ascx", Model); %>
<p><input type="submit" value="保存" /></p>
</form>
</div>
