<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>OP订单管理</title></head>
<body>
<h1>OP订单管理</h1>
<h2>待处理订单</h2>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", Model); %>
<h2>我处理的订单</h2>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", Model); %>
<h2>已完成订单</h2>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", Model); %>
<h2>订单查询</h2>
<form action="/OP/SearchOrder" method="post">
<p>订单编号 <input type="text" name="OrdersCode" /> 联系人 <input type="text" name="LinkManName" /> 手机 <input type="text" name="LinkManMobile" /> 团号 <input type="text" name="TeamNum" /> 产品名称 <input type="text" name="ProduceName" /></p>
<p>订单状态 <select name="OrderState"><option value="0">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["OrderStateType"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
付款状态 <select name="PayState"><option value="0">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["PayState"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select>
支付方式 <select name="PayType"><option value="0">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["PayType"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %></select></p>
<p>下单日期 <input type="text" name="CreateDate1" /> 至 <input type="text" name="CreateDate2" /> 出发日期 <input type="text" name="CreateDate3" /> 至 <input type="text" name="CreateDate4" /> 尾款日期 <input type="text" name="CreateDate5" /> 至 <input type="text" name="CreateDate6" /></p>
<input type="hidden" name="PagedIndex" value="1" /><input type="submit" value="查询" />
</form>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", Model); %>
</body>
</html>
