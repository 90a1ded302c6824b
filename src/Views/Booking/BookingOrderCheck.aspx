<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>核对订单</title></head>
<body>
<% Html.RenderPartial("OrderCheck", Model, new ViewDataDictionary(ViewData) { { "AddAction", "AddMemberOrder" }, { "OrderType", "1" } }); %>
</body>
</html>
