<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>按订单请款</title></head>
<body>
<h1>按订单请款</h1>
<% Html.RenderPartial("~/Views/Group/VisaPay/VisaOrders.ascx", Model); %>
</body>
</html>
