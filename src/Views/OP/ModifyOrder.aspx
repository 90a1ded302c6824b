<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<% var order = Model.OrderModel; var refund = (BELTETRA.NewModels.Model.Vacation.VtRequestRefundModel)ViewData["Model"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>OP订单处理</title></head>
<body>
<h1>OP订单处理 <%= Html.Encode(order.OrdersCode) %></h1>
<table border="1">
<tr><th>产品</th><td><%= Html.Encode(order.ProduceName) %></td><th>出发日期</th><td><%= order.LeaveDate.ToString("yyyy-MM-dd") %></td></tr>
<tr><th>联系人</th><td><%= Html.Encode(order.LinkManName) %> <%= Html.Encode(order.LinkManMobile) %></td><th>操作状态</th><td class="OperateState"><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", order.OperateState.ToString()).Value) %></td></tr>
<tr><th>总价</th><td><%= order.TotalAccounts %></td><th>实付款</th><td><%= order.TotalPaid %></td></tr>
</table>
<h2>退款申请</h2>
<table border="1" class="RequestRefund">
<tr><th>退款金额</th><td><%= refund.RefundMoney %></td><th>手续费</th><td><%= refund.ProcedureFee %></td></tr>
<tr><th>原因</th><td><%= Html.Encode(refund.Reason) %></td><th>审核</th><td><%= refund.PayoutState == 1 ? "审核通过" : refund.PayoutState == 2 ? "审核未通过" : "待审核" %></td></tr>
</table>
<% if (refund.Id > 0 && refund.PayoutState == 0) { %>
<p><a href="/OP/ExamineOrder?code=<%= Url.Encode(order.OrdersCode) %>&amp;state=703">审核通过</a>
<a href="/OP/ExamineOrder?code=<%= Url.Encode(order.OrdersCode) %>&amp;state=702">审核不通过</a>
<a href="/OP/AbandonOrder?code=<%= Url.Encode(order.OrdersCode) %>&amp;state=702&amp;action=OP">放弃领用</a></p>
<% } %>
<h2>处理记录</h2>
<table border="1">
<% foreach (var r in Model.OrdersRecordList) { %><tr><td><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(r.OperateName) %></td><td><%= Html.Encode(r.OperateContent) %></td></tr><% } %>
</table>
<p><a href="/OP/OPOrderIndex">返回</a></p>
</body>
</html>
