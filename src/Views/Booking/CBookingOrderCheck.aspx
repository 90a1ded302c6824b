<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>核对订单</title></head>
<body>
<% Html.RenderPartial("OrderCheck", Model, new ViewDataDictionary(ViewData) { { "AddAction", "AddBigCustomerOrder" }, { "OrderType", "3" } }); %>
</body>
</html>
