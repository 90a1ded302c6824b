<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>缴款单</title></head>
<body>
<h1>缴款单 <%= Model.PayInCode %></h1>
<table border="1"><tr><th>收款行</th><th>订单号</th><th>团号</th><th>客户</th><th>收支方式</th><th>交易号</th><th>应收款</th><th>加款项</th><th>收入总金额</th><th>状态</th><th></th></tr>
<% foreach (var item in Model.VtOrdersPayInList) { %><tr><td><%= item.Id %></td><td><%= item.OrdersCode %></td><td><%= item.TeamNum %></td><td><%= Html.Encode(item.MemberName == "" ? item.DistributorName : item.MemberName) %></td><td><%= Html.Encode(item.TypeName) %></td><td><%= Html.Encode(item.TradeNo) %></td><td><%= item.ReceiveRefundSum %></td><td><%= item.jiakuan %></td><td><%= item.AddSum %></td><td><%= new[] { "待确认", "单据已确认", "已收款", "单据退回" }[item.State] %></td><td></td></tr><% } %>
</table>
<p><a href="/SinglePayIn/ExportPayInExcel?PayInCode=<%= Model.PayInCode %>">导出</a> <a href="/SinglePayIn/SearchSinglePayIn">返回</a></p>
</body>
</html>
