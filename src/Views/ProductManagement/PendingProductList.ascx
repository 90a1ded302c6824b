<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<h2>待审查产品</h2>
<% Html.RenderPartial("ProductTable", Model); %>
