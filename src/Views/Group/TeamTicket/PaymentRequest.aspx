<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>请款单</title></head>
<body>
<% var b = Model.ResourceBalance; %>
<h1>请款单</h1>
<table id="paymentRequest" border="1">
<tr><th>请款单号</th><td><%= Html.Encode(b.ResourceDrawCode) %></td><th>请款日期</th><td><%= b.DrawDate.ToString("yyyy-MM-dd") %></td></tr>
<tr><th>订单号</th><td><%= Html.Encode(b.OrdersCode) %></td><th>团号</th><td><%= Html.Encode(b.TeamNum) %></td></tr>
<tr><th>供应商</th><td><%= Html.Encode(b.SupplierName) %></td><th>资源</th><td><%= Html.Encode(b.ResourceName) %></td></tr>
<tr><th>结算方式</th><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("SuppliersSettlementType", b.BalanceType.ToString()).Value) %></td><th>币种</th><td><%= b.CurrencyValue != null ? Html.Encode(b.CurrencyValue.Value) : "" %>（汇率 <%= b.ExchangeRate %>）</td></tr>
<tr><th>请款金额</th><td><%= b.DrawMoney %></td><th>状态</th><td><%= b.DrawState == 0 ? "待付" : "已付" %></td></tr>
</table>
<p>经办人：________　审核：________　财务：________</p>
</body></html>
