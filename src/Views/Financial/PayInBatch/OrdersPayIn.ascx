<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>制作收款单</title></head>
<body>
<h1>制作收款单</h1>
<p><a href="<%= Url.Action("SearchPayIn") %>">收款单列表</a></p>
<form action="<%= Url.Action("SearchOrdersPayIn") %>" method="get">
<p>订单编号 <input type="text" name="OrdersCode" value="<%= Html.Encode(Model.OrdersCode) %>" />
团号 <input type="text" name="TeamNum" value="<%= Html.Encode(Model.TeamNum) %>" />
客户 <input type="text" name="DistributorName" value="<%= Html.Encode(Model.DistributorName) %>" />
页 <input type="text" name="PagedSetting.PagedIndex" value="<%= Model.PagedSetting.PagedIndex %>" size="3" />
<input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("~/Views/Financial/PayInBatch/OrdersPayInList.ascx", Model); %>
</body>
</html>
