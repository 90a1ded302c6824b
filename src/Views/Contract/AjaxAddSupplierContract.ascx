<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<div class="popup">
<h2>添加供应商合同</h2>
<form action="<%= Url.Action("SupplierAddContract", "Contract") %>" method="post" enctype="multipart/form-data">
<% Html.RenderPartial("~/Views/Contract/ContractFields.ascx", Model); %>
<p><input type="submit" value="添加" /></p>
</form>
</div>
