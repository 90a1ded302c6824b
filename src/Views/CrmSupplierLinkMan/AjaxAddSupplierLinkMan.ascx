<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierLinkManQModel>" %>
<div class="popup">
<h2>添加联系人</h2>
<% Html.RenderPartial("~/Views/CrmSupplierLinkMan/AddSupplierLinkManFields.ascx", Model); %>
</div>
