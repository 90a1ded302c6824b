<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>确认收款</title></head>
<body>
<h1>确认收款</h1>
<p>订单编号 <span id="OrdersCode"><%= Html.Encode(Model.OrdersCode) %></span> 团号 <%= Html.Encode(Model.TeamNum) %> 应收 <span id="TotalAccounts"><%= Model.TotalAccounts.ToString("0.00") %></span> 已付 <span id="TotalPaid"><%= (Model.TotalPaid ?? 0).ToString("0.00") %></span></p>
<form action="/B2BSubPage/SaveSum" method="post">
<input type="hidden" name="code" value="<%= Html.Encode(Model.OrdersCode) %>" />
<p>付款方式 <select name="payType">
<% foreach (var d in BELTETRA.Core.Dictionary.DictionaryBind("PayType")) { %><option value="<%= d.Key %>"<%= Convert.ToString(ViewData["PayType"]) == d.Key ? " selected=\"selected\"" : "" %>><%= Html.Encode(d.Value) %></option><% } %>
</select>
收款方式 <select name="financeInOutMode">
<% foreach (var d in (IEnumerable<BELTETRA.Core.Tools.SysDictionary>)ViewData["FinanceInOutMode"]) { %><option value="<%= d.Key %>"><%= Html.Encode(d.Value) %></option><% } %>
</select></p>
<p>收款金额 <input type="text" name="sum" /> 追加金额 <input type="text" name="addSum" /></p>
<p><input type="submit" value="确认收款" /></p>
</form>
</body>
</html>
