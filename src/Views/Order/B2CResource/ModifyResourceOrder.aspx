<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源处理订单</title></head>
<body>
<h1>资源处理订单</h1>
<p><a href="/B2CResource/ResourceIndex">返回</a></p>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/OrderDetail.ascx", Model); %>
</body>
</html>
