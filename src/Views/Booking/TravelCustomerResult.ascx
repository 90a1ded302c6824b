<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<% Html.RenderPartial("ResultTable", Model, new ViewDataDictionary(ViewData) { { "SearchAction", "SearchCustomerResult" }, { "DetailLinks", new[] { "IndustryDetailTravel","同业预订","ShopDetailTravel","门店预订","DetailCustomerTravel","详情" } } }); %>
