<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsOrdersQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>我的客户订单</title></head>
<body>
<h1>我的客户订单</h1>
<div id="list"><% ViewData["PagingAction"] = "Paging"; Html.RenderPartial("~/Views/DistributorsOrders/OrdersTable.ascx", Model); %></div>
</body>
</html>
