<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>取消订单</title></head>
<body>
<form method="post">
<p>订单 <%= Html.Encode(Model.OrdersCode) %> 取消类型 <select name="cancelType"><% foreach (var d in (IList<BELTETRA.Core.Tools.SysDictionary>)ViewData["CancelType"]) { %><option value="<%= d.Key %>"><%= Html.Encode(d.Value) %></option><% } %></select></p>
<p>取消原因 <textarea name="reason" rows="2" cols="50"></textarea></p>
<p><input type="submit" value="确认取消" /></p>
</form>
</body>
</html>
