<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单处理</title></head>
<body>
<% var o = Model.OrderModel; %>
<h1>订单处理</h1>
<% Html.RenderPartial("/Views/Order/B2C/OrderInfo.ascx", Model); %>
<p id="buttons"><%= ViewData["ShowBtn"] %></p>
<script type="text/javascript" src="/Scripts/JqueryDialog.js"></script>
<p><a href="/B2C/OkOrder?code=<%= o.OrdersCode %>">处理完成（外呼确认）</a>
<a href="/B2C/AbandonOrder?code=<%= o.OrdersCode %>&amp;action=B2C&amp;state=<%= (int)BELTETRA.NewModels.Model.Vacation.OperateState.跟单放弃 %>">放弃领用</a>
<a href="/B2C/OrderIndex">返回列表</a></p>
<h3>修改付款</h3>
<form action="/B2C/UpdatePay" method="post">
<input type="hidden" name="OrdersCode" value="<%= o.OrdersCode %>" />
<p>支付方式 <select name="PayType"><% foreach (var i in (List<SelectListItem>)ViewData["PayType"]) { %><option value="<%= i.Value %>"<%= i.Value == o.PayType.ToString() ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
最晚付款时间 <input type="text" name="FinalPayTime" value="<%= o.FinalPayTime == DateTime.MinValue ? "" : o.FinalPayTime.ToString("yyyy-MM-dd HH:mm") %>" />
<select name="IsSum"><option value="1"<%= o.IsSum == 1 ? " selected" : "" %>>全款</option><option value="2"<%= o.IsSum == 2 ? " selected" : "" %>>非全款</option></select>
<input type="submit" value="保存" /></p>
</form>
<h3>内部备注</h3>
<form action="/B2C/InsertRemark?code=<%= o.OrdersCode %>" method="post">
<input type="hidden" name="OrdersCode" value="<%= o.OrdersCode %>" />
<p><textarea name="OperateContent" rows="3" cols="60"></textarea> <input type="submit" value="添加备注" /></p>
</form>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/OrderRemark.ascx", Model); %>
</body>
</html>
