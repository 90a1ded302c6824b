<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<h2>产品查询</h2>
<% Html.RenderPartial("ProductTable", Model); %>
