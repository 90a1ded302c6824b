<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>收款单详情</title></head>
<body>
<h1>收款单 <%= Html.Encode(Model.PayInCode) %></h1>
<table id="lines" border="1">
<tr><th>收退款编号</th><th>订单编号</th><th>团号</th><th>线路</th><th>出行日期</th><th>人数</th><th>订单应收</th><th>客户</th><th>收支方式</th><th>实收</th><th>加款</th><th>合计</th><th>经手人</th><th>备注</th></tr>
<% foreach (var item in Model.VtOrdersPayInList) { %>
<tr><td><%= Html.Encode(item.ProceedsRefundCode) %></td><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.TeamNum) %></td><td><%= Html.Encode(item.ProductName) %></td>
<td><%= item.LeaveDate.ToString("yyyy-MM-dd") %></td><td><%= item.Headcount %></td><td><%= item.TotalAccounts %></td><td><%= Html.Encode(item.DistributorName ?? item.MemberName) %></td>
<td><%= Html.Encode(item.TypeName) %></td><td><%= item.ReceiveRefundSum %></td><td><%= item.jiakuan %></td><td><%= item.AddSum %></td><td><%= Html.Encode(item.ChargerName) %></td><td><%= Html.Encode(item.Remark) %></td></tr>
<% } %>
</table>
<p>合计 <span id="total"><%= Model.VtOrdersPayInList.Sum(a => a.AddSum ?? 0).ToString("0.00") %></span></p>
<p><a href="<%= Url.Action("ExportPayInExcel", new { PayInCode = Model.PayInCode }) %>">导出</a> <a href="<%= Url.Action("SearchPayIn") %>">返回列表</a></p>
</body>
</html>
