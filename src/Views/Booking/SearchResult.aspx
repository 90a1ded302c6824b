<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员预订</title></head>
<body>
<h1>会员预订</h1>
<% Html.RenderPartial("SearchForm", Model, new ViewDataDictionary(ViewData) { { "SearchAction", "SearchResult" } }); %>
<% Html.RenderPartial("TravelResult", Model); %>
</body>
</html>
