<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<BELTETRA.NewModels.Model.Vacation.VtTravellerModel>>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>选择单户名单</title></head>
<body>
<h1>选择单户名单</h1>
<form action="/NameList/VirtualTravellerSearch" method="get"><p>姓名 <input type="text" name="param" /> <input type="submit" value="查找" /></p></form>
<form action="/NameList/NameListSaveVirtualTraveller" method="post">
<table id="travellers">
<tr><th></th><th>订单号</th><th>姓名</th><th>证件号</th></tr>
<% if (Model != null) foreach (var t in Model) { %><tr><td><input type="checkbox" name="chkList" value="<%: t.TravellerCode %>" /></td><td><%: t.OrdersCode %></td><td><%: t.TravellerName %></td><td><%: t.CardNum %></td></tr><% } %>
</table>
<p><input type="submit" value="加入名单" /></p>
</form>
</body>
</html>
