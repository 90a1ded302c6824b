<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>签证请款</title></head>
<body>
<h1>签证请款</h1>
<% var c = Model.VtResourceCheckModel; if (c == null) { %>
<p id="missing">没有此资源。</p>
<% } else { var b = Model.ResourceBalance; %>
<table id="check">
<tr><th>团号</th><td><%: c.TeamNum %></td><th>成本编号</th><td><%: c.ResourceCheckCode %></td></tr>
<tr><th>资源</th><td><%: c.ResourcesCode %> <%: c.ResourcesName %></td><th>供应商</th><td><%: c.SupplierName %></td></tr>
<tr><th>结算总额</th><td><%: c.TotalPrice %></td><th>扣减</th><td><%: c.TotalPocket %></td></tr>
<tr><th>待付请款</th><td id="payTotal"><%: c.PayTotalPrice %></td><th></th><td><%: b.isMoney == "1" ? "已有请款" : "尚无请款" %></td></tr>
</table>
<% Html.RenderPartial("~/Views/Group/VisaRequest/VisaPayList.ascx", Model); %>
<form action="/VisaPay/SaveVisaPay" method="post">
<input type="hidden" name="ResourceBalance.TeamNum" value="<%: c.TeamNum %>" />
<input type="hidden" name="ResourceBalance.ResourceCheckCode" value="<%: c.ResourceCheckCode %>" />
<p>请款金额 <input type="text" name="ResourceBalance.DrawMoney" value="<%: b.DrawMoney %>" />
结算方式 <select name="ResourceBalance.BalanceType"><% foreach (var item in (List<SelectListItem>)ViewData["FinanceInOutMode"]) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
汇率 <input type="text" name="ResourceBalance.ExchangeRate" value="<%: b.ExchangeRate %>" />
<input type="submit" value="请款" /></p>
</form>
<% } %>
</body>
</html>
