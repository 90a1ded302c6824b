<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单明细</title></head>
<body>
<h1>订单明细</h1>
<% Html.RenderPartial("/Views/Order/B2C/OrderInfo.ascx", Model); %>
<h3>内部备注</h3>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/OrderRemark.ascx", Model); %>
<p><a href="/B2C/OrderIndex">返回列表</a></p>
</body>
</html>
