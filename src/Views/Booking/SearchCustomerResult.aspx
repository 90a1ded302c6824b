<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>同业预订</title></head>
<body>
<h1>同业预订</h1>
<% Html.RenderPartial("SearchForm", Model, new ViewDataDictionary(ViewData) { { "SearchAction", "SearchCustomerResult" } }); %>
<% Html.RenderPartial("TravelCustomerResult", Model); %>
</body>
</html>
