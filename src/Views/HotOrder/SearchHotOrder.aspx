<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotOrderQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>热卖订单查询</title></head>
<body>
<h1>热卖订单查询</h1>
<form action="/HotOrder/SearchOrder" method="get">
<p>订单编号 <input type="text" name="OrdersCode" /> 联系人 <input type="text" name="LinkManName" />
订单状态 <%= Html.DropDownList("OrderState", (List<SelectListItem>)ViewData["OrderState"]) %>
付款状态 <%= Html.DropDownList("PayState", (List<SelectListItem>)ViewData["PayState"]) %>
支付方式 <%= Html.DropDownList("PayType", (List<SelectListItem>)ViewData["PayType"]) %>
操作状态 <%= Html.DropDownList("OperateState", (List<SelectListItem>)ViewData["OperateState"]) %>
<input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("HotOrderList", Model); %>
<p><a href="/HotOrder/OrderList?PagedIndex=1">订单列表</a></p>
</body>
</html>
