<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<h2><%= Html.Encode(Model.Supplier == null ? "" : Model.Supplier.SupplierName) %> 的资源</h2>
<% Html.RenderPartial("~/Views/CrmSupplier/RelationResourcesList.ascx", Model); %>
