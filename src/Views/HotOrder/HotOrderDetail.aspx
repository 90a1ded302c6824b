<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtOrdersDetailModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>热卖订单详情</title></head>
<body>
<h1>热卖订单详情</h1>
<% if (Model == null) { %><p>没有此订单</p><% } else { %>
<table border="1">
<tr><th>订单编号</th><td><%= Html.Encode(Model.OrdersCode) %></td><th>产品</th><td><%= Html.Encode(Model.ProduceName) %></td></tr>
<tr><th>联系人</th><td><%= Html.Encode(Model.LinkManName) %></td><th>出发日期</th><td><%= Model.LeaveDate.ToString("yyyy-MM-dd") %></td></tr>
<tr><th>价格</th><td><%= Html.Encode(Model.PriceName) %> <%= Model.UnitPrice %> × <%= Model.Quantity %></td><th>订单状态</th><td><%= Html.Encode(Model.OrderStateName) %></td></tr>
</table>
<h2>内部备注</h2>
<% Html.RenderPartial("InteriorRemarkList", Model); %>
<form action="/HotOrder/AddInteriorRemark" method="post">
<input type="hidden" name="OrdersCode" value="<%= Html.Encode(Model.OrdersCode) %>" />
<p><textarea name="OperateContent"></textarea> <input type="submit" value="添加备注" /></p>
</form>
<% } %>
<p><a href="/HotOrder/SearchOrder">返回查询</a></p>
</body>
</html>
