<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.FinancialQModel.ResourceBalanceQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>团队付款单</title></head>
<body>
<% var b = Model.ResourceBalanceModel; %>
<h1>团队付款单 <%= Html.Encode(b.ResourceDrawCode) %></h1>
<p>供应商：<%= Html.Encode(b.SupplierName) %>　金额：<%= (b.DrawMoney ?? 0).ToString("0.00") %>　结算方式：<%= b.BalancetypeValue == null ? "" : Html.Encode(b.BalancetypeValue.Value) %>　融资类型：<%= b.FinancingtypeValue == null ? "" : Html.Encode(b.FinancingtypeValue.Value) %>　资金类型：<%= b.FundtypeValue == null ? "" : Html.Encode(b.FundtypeValue.Value) %>
　付款状态：<span id="drawState"><%= b.DrawstateValue == null ? "" : Html.Encode(b.DrawstateValue.Value) %></span>　请款人：<%= Html.Encode(b.CreateByName) %>　请款时间：<%= b.DrawDate.ToString("yyyy-MM-dd HH:mm") %></p>
<h2>团</h2>
<% var t = Model.TeamGroupModel; %>
<p>团号：<%= Html.Encode(t.TramNum) %>　产品：<%= Html.Encode(t.ProductName) %>　出发日期：<%= t.LeaveDate.HasValue ? t.LeaveDate.Value.ToString("yyyy-MM-dd") : "" %>
　团收入：<%= Model.TeamTotalAccounts.ToString("0.00") %>　已收：<%= Model.TeamTotalPaid.ToString("0.00") %>　团成本：<%= Model.TeamTotalPayable.ToString("0.00") %>　扣减：<%= Model.TeamTotalPocket.ToString("0.00") %></p>
<% if (Model.TeamCheckQModel != null) { %><p>单团核算：<%= Html.Encode(Model.TeamCheckQModel.TeamCheckModel.CheckCode) %></p>
<ul id="remarks"><% foreach (var r in Model.TeamCheckQModel.TeamCheckRemarksList) { %><li><%= r.ApprovalStatusValue == null ? "" : Html.Encode(r.ApprovalStatusValue.Value) %>：<%= Html.Encode(r.Remark) %></li><% } %></ul><% } %>
<h2>结算的成本</h2>
<table id="checks" border="1"><tr><th>审核编号</th><th>资源</th><th>资源类型</th><th>币种</th><th>汇率</th><th>应付</th><th>结算总额</th><th>扣减</th><th>付款状态</th></tr>
<% foreach (var c in Model.ResourceCheckList) { %><tr><td><%= Html.Encode(c.ResourceCheckCode) %></td><td><%= Html.Encode(c.ResourcesName) %></td><td><%= c.ResourcesTypeValue == null ? "" : Html.Encode(c.ResourcesTypeValue.Value) %></td><td><%= c.CurrencyValue == null ? "" : Html.Encode(c.CurrencyValue.Value) %></td><td><%= c.ExchangeRate %></td><td><%= c.TotalPayable.ToString("0.00") %></td><td><%= (c.TotalPrice ?? 0).ToString("0.00") %></td><td><%= (c.TotalPocket ?? 0).ToString("0.00") %></td><td><%= c.BalanceState == 2 ? "全部支付" : c.BalanceState == 1 ? "部分付款" : "未付" %></td></tr><% } %>
</table>
<h2>供应商</h2>
<% var s = Model.Supplier; var ct = Model.ContractModel; %>
<p>供应商：<%= Html.Encode(s.SupplierName) %>　类型：<%= s.SupplierTypeValue == null ? "" : Html.Encode(s.SupplierTypeValue.Value) %>　电话：<%= Html.Encode(s.Phone) %>　地址：<%= Html.Encode(s.Address) %></p>
<p>合同：<%= Html.Encode(ct.ContractName) %>　对账方式：<%= ct.RecTypeValue == null ? "" : Html.Encode(ct.RecTypeValue.Value) %>　结算方式：<%= ct.SettledType_Value == null ? "" : Html.Encode(ct.SettledType_Value.Value) %>　币种：<%= ct.CurrencyValue == null ? "" : Html.Encode(ct.CurrencyValue.Value) %>　开户银行：<%= Html.Encode(ct.BankAccount) %>　结算户名：<%= Html.Encode(ct.SettledAccount) %>　结算账号：<%= Html.Encode(ct.SettledNum) %></p>
<table id="linkmen" border="1"><tr><th>联系人</th><th>电话</th><th>手机</th></tr>
<% foreach (var l in Model.LinkManList) { %><tr><td><%= Html.Encode(l.LinkManName) %></td><td><%= Html.Encode(l.LinkManTel) %></td><td><%= Html.Encode(l.LinkManPhone) %></td></tr><% } %>
</table>
<% if (b.DrawState == 0) { %><form action="<%= Url.Action("PayAction", "GroupPayMentTeam") %>" method="post"><input type="hidden" name="code" value="<%= Html.Encode(b.ResourceDrawCode) %>" /><input type="submit" value="付款" /></form><% } %>
<p><a href="<%= Model.back == 1 ? Url.Action("InitPage", "GroupPayMentMonth") : Url.Action("InitPage", "GroupPayMentTeam") %>">返回</a>　<a href="<%= Url.Action("Print", "GroupPayMentPrint", new { ResourceDrawCode = b.ResourceDrawCode }) %>">打印付款单</a></p>
</body></html>
