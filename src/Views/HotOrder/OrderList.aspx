<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>热卖订单列表</title></head>
<body>
<h1>热卖订单列表</h1>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", Model); %>
<% for (var i = 1; Model.QueryOrderList.PageCount > 1 && i <= Model.QueryOrderList.PageCount; i++) { %><a href="/HotOrder/OrderList?PagedIndex=<%= i %>"><%= i %></a> <% } %>
<h2>订单查询</h2>
<form action="/HotOrder/SearchOrder" method="post">
<p>订单编号 <input type="text" name="OrdersCode" /> 联系人 <input type="text" name="LinkManName" /> 手机 <input type="text" name="LinkManMobile" /> 产品名称 <input type="text" name="ProduceName" />
下单日期 <input type="text" name="CreateDate1" /> 至 <input type="text" name="CreateDate2" />
<input type="hidden" name="PagedIndex" value="1" /><input type="submit" value="查询" /></p>
</form>
</body>
</html>
