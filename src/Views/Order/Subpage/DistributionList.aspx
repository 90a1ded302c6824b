<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<BELTETRA.NewModels.Model.Vacation.VtDeliveryModel>>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>配送单管理</title></head>
<body>
<h1>配送单管理 <%= Html.Encode(Request.QueryString["code"]) %></h1>
<table id="deliveries" border="1">
<tr><th>收件人</th><th>手机</th><th>地址</th></tr>
<% foreach (var d in Model) { %><tr><td><%= Html.Encode(d.Consignee) %></td><td><%= Html.Encode(d.Mobile) %></td><td><%= Html.Encode(d.Address) %></td></tr><% } %>
</table>
<h2>新增配送单</h2>
<form method="post">
收件人 <input type="text" name="Consignee" /> 手机 <input type="text" name="Mobile" /> 地址 <input type="text" name="Address" size="50" />
<input type="submit" value="添加" />
</form>
</body>
</html>
