<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsOrdersQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>客户订单</title></head>
<body>
<% var d = Model.Distributors; %>
<h1>客户订单：<%= Html.Encode(d.Name) %></h1>
<p>商户号 <%= Html.Encode(d.DistributorsCode) %> 负责人 <%= Html.Encode(d.ChargerName) %> 地区 <%= Html.Encode(d.AreaName) %> <%= Html.Encode(d.ProvinceName) %> <%= Html.Encode(d.CityName) %> 添加人 <%= Html.Encode(d.CreateByName) %> 性质 <%= Html.Encode(d.NatureValue) %></p>
<form method="post" action="/DistributorsOrders/QueryOrders">
<input type="hidden" name="Distributors.DistributorsCode" value="<%= Html.Encode(d.DistributorsCode) %>" />
订单编号 <input type="text" name="OrdersCode" />
订单状态 <select name="OrderState"><% foreach (var i in (List<SelectListItem>)ViewData["OrderState"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
付款状态 <select name="PayState"><% foreach (var i in (List<SelectListItem>)ViewData["PayState"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="submit" value="查询" /></form>
<div id="list"><% Html.RenderPartial("~/Views/DistributorsOrders/OrdersTable.ascx", Model); %></div>
</body>
</html>
