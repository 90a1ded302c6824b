<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsOrdersQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>销售订单查询</title></head>
<body>
<h1>销售订单查询：<%= Html.Encode(Model.Distributors.ChargerName) %></h1>
<form method="post" action="/SellersOrders/QueryOrders">
销售 <select name="Distributors.CreateBy"><% foreach (var i in (List<SelectListItem>)ViewData["Sellers"]) { %><option value="<%= i.Value == "0" ? Guid.Empty.ToString() : i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
机构 <select name="OrganId"><% foreach (var i in (List<SelectListItem>)ViewData["OrganList"]) { %><option value="<%= i.Value == "0" ? Guid.Empty.ToString() : i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
订单编号 <input type="text" name="OrdersCode" />
订单状态 <select name="OrderState"><% foreach (var i in (List<SelectListItem>)ViewData["OrderState"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
付款状态 <select name="PayState"><% foreach (var i in (List<SelectListItem>)ViewData["PayState"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="submit" value="查询" /></form>
<div id="list"><% Html.RenderPartial("~/Views/DistributorsOrders/OrdersTable.ascx", Model); %></div>
</body>
</html>
