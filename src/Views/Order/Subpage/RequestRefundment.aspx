<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>发起退款请求</title></head>
<body>
<form method="post">
<p>订单 <%= Html.Encode(Model.OrdersCode) %> 总额 <%= Model.TotalAccounts.ToString("0.00") %> 已付 <span id="paid"><%= (Model.TotalPaid ?? 0).ToString("0.00") %></span></p>
<p>退款类型 <select name="RefundType"><% foreach (var d in (IList<BELTETRA.Core.Tools.SysDictionary>)ViewData["RefundType"]) { %><option value="<%= d.Key %>"><%= Html.Encode(d.Value) %></option><% } %></select>
退款金额 <input type="text" name="RefundMoney" value="<%= (Model.TotalPaid ?? 0).ToString("0.00") %>" size="8" />
手续费 <input type="text" name="ProcedureFee" value="0" size="6" /></p>
<p>退款原因 <textarea name="Reason" rows="3" cols="50"></textarea></p>
<p><input type="submit" value="提交退款请求" /></p>
</form>
</body>
</html>
