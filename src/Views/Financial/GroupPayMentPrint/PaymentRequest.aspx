<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Vacation.Controllers.Financial.GroupPayMentPrintModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>付款单</title></head>
<body>
<% var b = Model.BalanceModel; %>
<h1>付款单</h1>
<table id="slip" border="1">
<tr><th>请款单号</th><td><%= Html.Encode(b.ResourceDrawCode) %></td><th>团号</th><td><%= Html.Encode(b.TeamNum) %></td></tr>
<tr><th>收款单位</th><td><%= Html.Encode(b.SupplierName) %></td><th>资源</th><td><%= Html.Encode(b.ResourceName) %></td></tr>
<tr><th>金额</th><td id="money"><%= (b.DrawMoney ?? 0).ToString("0.00") %></td><th>金额大写</th><td id="moneyBig"><%= Html.Encode(b.DrawMoneyBig) %></td></tr>
<tr><th>币种</th><td><%= b.CurrencyValue == null ? "" : Html.Encode(b.CurrencyValue.Value) %></td><th>汇率</th><td><%= b.ExchangeRate %></td></tr>
<tr><th>付款方式</th><td><%= b.BalancetypeValue == null ? "" : Html.Encode(b.BalancetypeValue.Value) %></td><th>结算方式</th><td><%= b.SettleValue == null ? "" : Html.Encode(b.SettleValue.Value) %></td></tr>
<tr><th>开户银行</th><td><%= Html.Encode(b.BankAccount) %></td><th>账号</th><td><%= Html.Encode(b.AccountNum) %></td></tr>
<tr><th>领款人</th><td><%= Html.Encode(b.EmployeeName) %></td><th>日期</th><td><%= DateTime.Now.ToString("yyyy-MM-dd") %></td></tr>
</table>
</body></html>
