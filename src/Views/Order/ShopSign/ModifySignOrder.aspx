<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>门店订单签单处理</title></head>
<body>
<h1>门店订单签单处理</h1>
<% Html.RenderPartial("/Views/Order/B2B/OrderDetail.ascx", Model); %>
<p><a href="/ShopSign/SignOrderIndex">返回列表</a></p>
</body>
</html>
