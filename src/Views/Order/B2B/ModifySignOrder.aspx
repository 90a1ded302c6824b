<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>同业订单签单处理</title></head>
<body>
<h1>同业订单签单处理</h1>
<% Html.RenderPartial("/Views/Order/B2B/OrderDetail.ascx", Model); %>
<p><a href="/B2BSignOrder/SignOrderIndex">返回列表</a></p>
</body>
</html>
