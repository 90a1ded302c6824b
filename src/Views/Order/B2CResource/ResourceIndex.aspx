<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>B2C资源订单</title></head>
<body>
<h1>B2C资源订单</h1>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/SearchForm.ascx", Model); %>
<h2>待处理订单</h2>
<div id="ProcessingOrdersList"><% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", Model); %></div>
<h2>我处理的订单</h2>
<div id="DisposalOrder"><% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", Model); %></div>
<h2>已完成订单</h2>
<div id="CompleteOrder"><% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", Model); %></div>
<h2>财务结款订单</h2>
<div id="SettlementOrdersList"><% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/SettlementOrdersList.ascx", Model); %></div>
<h2>清位订单</h2>
<div id="ClearBit"><% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/ClearBit.ascx", Model); %></div>
<h2>查询结果</h2>
<div id="Query"><% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", Model); %></div>
</body>
</html>
