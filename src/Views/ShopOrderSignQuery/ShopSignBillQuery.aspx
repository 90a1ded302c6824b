<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>门店签单查询</title></head>
<body>
<h1>门店签单查询</h1>
<form method="post" action="/ShopOrderSignQuery/QueryOrders">
<p>订单编号 <input type="text" name="OrderModel.OrdersCode" /> 联系人 <input type="text" name="OrderModel.LinkManName" />
订单状态 <select name="OrderModel.OrderState"><% foreach (var i in (List<SelectListItem>)ViewData["OrderState"]) { %><option value="<%= i.Value %>"<%= i.Selected ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
付款状态 <select name="OrderModel.PayState"><% foreach (var i in (List<SelectListItem>)ViewData["PayState"]) { %><option value="<%= i.Value %>"<%= i.Selected ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="hidden" name="PagedSetting.PagedIndex" value="1" /><input type="submit" value="查询" /></p>
</form>
<p><a href="/ShopOrderSignQuery/TeamOrders">待签单</a> <a href="/ShopOrderSignQuery/OutTeamOrders">待复签</a> <a href="/ShopOrderSignQuery/PendingOrders">待处理</a> <a href="/ShopOrderSignQuery/ProcessOkOrders">已处理</a></p>
<% ViewData["paging"] = "TeamOrdersPaging?PagedSetting.PagedIndex"; Html.RenderPartial("~/Views/OrderManage/OrderTable.ascx", Model); %>
</body>
</html>
