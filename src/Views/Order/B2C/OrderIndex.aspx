<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单跟单</title></head>
<body>
<h1>订单跟单</h1>
<form action="/<%= Model.Action %>/SearchOrder" method="post">
<input type="hidden" name="PagedIndex" value="1" />
<p>订单编号 <input type="text" name="OrdersCode" /> 产品名称 <input type="text" name="ProduceName" /> 联系人 <input type="text" name="LinkManName" /> 手机 <input type="text" name="LinkManMobile" /> 团号 <input type="text" name="TeamNum" /></p>
<p>订单状态 <select name="OrderState"><option value="0">全部</option><% foreach (var i in (List<SelectListItem>)ViewData["OrderStateType"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
付款状态 <select name="PayState"><option value="0">全部</option><% foreach (var i in (List<SelectListItem>)ViewData["PayState"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
支付方式 <select name="PayType"><option value="0">全部</option><% foreach (var i in (List<SelectListItem>)ViewData["PayType"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select></p>
<p>下单日期 <input type="text" name="CreateDate1" /> 至 <input type="text" name="CreateDate2" /> 出发日期 <input type="text" name="CreateDate3" /> 至 <input type="text" name="CreateDate4" /> 最晚付款 <input type="text" name="CreateDate5" /> 至 <input type="text" name="CreateDate6" /></p>
<p><input type="submit" value="查询" /></p>
</form>
<h2>待处理订单</h2>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", Model); %>
<h2>我处理的订单</h2>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", Model); %>
<h2>已完成订单</h2>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", Model); %>
</body>
</html>
