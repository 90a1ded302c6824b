<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<% var o = Model.OrderModel; var r = Model.RequestRefundModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>退款单</title></head>
<body onload="window.print()">
<h1>退款单</h1>
<table id="refundbill" border="1">
<tr><th>订单号</th><td><%= Html.Encode(o.OrdersCode) %></td><th>团号</th><td><%= Html.Encode(o.TeamNum) %></td></tr>
<tr><th>产品</th><td><%= Html.Encode(o.ProduceName) %></td><th>出发日期</th><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td></tr>
<tr><th>客户</th><td><%= Html.Encode(string.IsNullOrEmpty(o.DistributorsName) ? o.LinkManName : o.DistributorsName) %></td><th>联系人</th><td><%= Html.Encode(o.LinkManName) %> <%= Html.Encode(o.LinkManMobile) %></td></tr>
<tr><th>订单总额</th><td><%= o.TotalAccounts.ToString("0.00") %></td><th>已付款</th><td><%= (o.TotalPaid ?? 0).ToString("0.00") %></td></tr>
<tr><th>退款类型</th><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("RefundType", r.RefundType.ToString()).Value) %></td><th>申请日期</th><td><%= r.Id == 0 ? "" : r.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<tr><th>退款金额</th><td id="refund"><%= r.RefundMoney.ToString("0.00") %></td><th>手续费</th><td id="fee"><%= (r.ProcedureFee ?? 0).ToString("0.00") %></td></tr>
<tr><th>退款原因</th><td><%= Html.Encode(r.Reason) %></td><th>审核</th><td><%= r.PayoutState == 1 ? "审核通过" : r.PayoutState == 2 ? "审核不通过" : "待审核" %></td></tr>
</table>
<p>经办人 <%= Html.Encode(BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name) %> 打印日期 <%= DateTime.Now.ToString("yyyy-MM-dd") %></p>
</body>
</html>
