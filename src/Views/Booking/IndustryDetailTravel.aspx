<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>同业预订</title></head>
<body>
<% Html.RenderPartial("ProductInfo", Model); %>
<% Html.RenderPartial("BookingForm", Model, new ViewDataDictionary(ViewData) { { "CheckAction", "IBookingOrderCheck" } }); %>
</body>
</html>
