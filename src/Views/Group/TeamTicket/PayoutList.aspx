<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var team = Request["code"] ?? Request["ResourceBalance.TeamNum"]; var total = Model.VtResourceCheckModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>机票请款</title></head>
<body>
<h1>机票请款 <%: team %></h1>
<form action="/TeamTicket/SerachResourceBalance" method="get"><p>团号 <input type="text" name="code" value="<%: team %>" /> <input type="submit" value="查询" /></p></form>
<table id="balances" border="1">
<tr><th>请款单号</th><th>资源</th><th>供应商</th><th>结算方式</th><th>请款金额</th><th>币种</th><th>汇率</th><th>状态</th><th>请款日期</th><th></th></tr>
<% foreach (var b in Model.ResourceBalanceList) { %>
<tr><td><%: b.ResourceDrawCode %></td><td><%: b.ResourceName %></td><td><%: b.SupplierName %></td><td><%: BELTETRA.Core.Dictionary.GetNode("SuppliersSettlementType", b.BalanceType.ToString()).Value %></td><td><%: b.DrawMoney %></td><td><%: b.CurrencyValue == null ? "" : b.CurrencyValue.Value %></td><td><%: b.ExchangeRate %></td><td><%: b.DrawState == 0 ? "待付" : "已付" %></td><td><%: b.DrawDate.ToString("yyyy-MM-dd") %></td>
<td><a href="/TeamTicket/PaymentRequest?code=<%: Url.Encode(b.ResourceDrawCode) %>&amp;teamCode=<%: Url.Encode(b.TeamNum) %>">请款单</a></td></tr>
<% } %>
</table>
<p id="totals">请款合计（人民币）<%: (total.TotalPrice ?? 0).ToString("0.00") %>，已付 <%: (total.PayTotalPrice ?? 0).ToString("0.00") %>，未付 <%: ((total.TotalPrice ?? 0) - (total.PayTotalPrice ?? 0)).ToString("0.00") %></p>
<% if (!string.IsNullOrEmpty(team)) { %>
<form action="/TeamTicket/AddResourceBalance" method="post">
<input type="hidden" name="ResourceBalance.TeamNum" value="<%: team %>" />
<p>申请请款：机票资源编号 <input type="text" name="ResourceBalance.ResourceCode" />
结算方式 <select name="ResourceBalance.BalanceType"><% foreach (var item in BELTETRA.Core.Dictionary.FindDictionary("SuppliersSettlementType")) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
金额 <input type="text" name="ResourceBalance.DrawMoney" /> 汇率 <input type="text" name="ResourceBalance.ExchangeRate" placeholder="取资源的汇率" />
<input type="submit" value="请款" /></p>
</form>
<% } %>
</body>
</html>
