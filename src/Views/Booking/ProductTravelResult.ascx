<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<% Html.RenderPartial("ResultTable", Model, new ViewDataDictionary(ViewData) { { "SearchAction", "ProductResult" }, { "DetailLinks", new[] { "CustomerDetailTravel","大客户预订" } } }); %>
