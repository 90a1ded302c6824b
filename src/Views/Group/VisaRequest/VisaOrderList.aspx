<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>签证成本调整</title></head>
<body>
<h1>签证成本调整</h1>
<table id="costs">
<tr><th>成本编号</th><th>订单号</th><th>资源</th><th>应付</th><th>结算、扣减</th><th>成人/老人/儿童</th></tr>
<% foreach (var c in Model.ResourceList) { %>
<tr><td><%: c.ResourceCheckCode %></td><td><%: c.OrdersCode %></td><td><%: c.ResourcesName %></td><td><%: c.TotalPayable %></td>
<td><form action="/VisaPay/SaveVisaCost" method="post"><input type="hidden" name="VtResourceCheckModel.ResourceCheckCode" value="<%: c.ResourceCheckCode %>" />
<input type="text" name="VtResourceCheckModel.TotalPrice" value="<%: c.TotalPrice %>" /> <input type="text" name="VtResourceCheckModel.TotalPocket" value="<%: c.TotalPocket %>" /> <input type="submit" value="保存" /></form></td>
<td><form action="/VisaPay/SaveTraveResour" method="post"><input type="hidden" name="TravellerCost.ResourceCheckCode" value="<%: c.ResourceCheckCode %>" />
<input type="text" name="TravellerCost.AdultManNum" value="<%: c.AdultManNum %>" /> <input type="text" name="TravellerCost.OldManNum" value="<%: c.OldManNum %>" /> <input type="text" name="TravellerCost.ChildNum" value="<%: c.ChildNum %>" /> <input type="submit" value="按人数调整" /></form></td></tr>
<% } %>
</table>
</body>
</html>
