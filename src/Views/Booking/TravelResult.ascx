<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<% Html.RenderPartial("ResultTable", Model, new ViewDataDictionary(ViewData) { { "SearchAction", "SearchResult" }, { "DetailLinks", new[] { "MemberDetailTravel","会员预订","DetailTravel","详情" } } }); %>
