<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>供应商结算</title></head>
<body>
<h1>待结算订单</h1>
<form action="<%= Url.Action("QuerySettlement", "Supplier") %>" method="post">
订单号 <input type="text" name="OrderModel.OrdersCode" />
产品名称 <input type="text" name="OrderModel.ProduceName" />
团号 <input type="text" name="OrderModel.TeamNum" />
<input type="hidden" name="PagedIndex" value="1" /><input type="hidden" name="PagedSize" value="10" />
<input type="submit" value="查询" />
</form>
<div id="orders"><% Html.RenderPartial("/Views/Supplier/OrderList.ascx", Model); %></div>
</body></html>
