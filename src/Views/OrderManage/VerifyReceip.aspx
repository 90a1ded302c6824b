<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>确认收款</title></head>
<body>
<h1>确认收款 <%= Html.Encode(Model.OrdersCode) %></h1>
<p>应收 <span id="total"><%= Model.TotalAccounts.ToString("0.00") %></span> 已收 <span id="paid"><%= (Model.TotalPaid ?? 0).ToString("0.00") %></span> 客户付款方式 <span id="paytype"><%= ViewData["PayType"] %></span></p>
<form method="post" action="/OrderManage/SaveSum">
<input type="hidden" name="code" value="<%= Html.Encode(Model.OrdersCode) %>" />
<input type="hidden" name="payType" value="<%= ViewData["PayType"] %>" />
收支方式 <select name="financeInOutMode"><% foreach (var i in (IList<BELTETRA.Core.Tools.SysDictionary>)ViewData["FinanceInOutMode"]) { %><option value="<%= i.Key %>"><%= Html.Encode(i.Value) %></option><% } %></select>
金额 <input type="text" name="sum" value="<%= (Model.TotalAccounts - (Model.TotalPaid ?? 0)).ToString("0.00") %>" />
附加金额 <input type="text" name="addSum" />
<input type="submit" value="确认" />
</form>
</body>
</html>
