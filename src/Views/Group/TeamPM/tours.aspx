<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>价格日历</title></head>
<body>
<h1>价格日历 <%: Model.ProductCode %></h1>
<% foreach (var m in Model.DateList) { %>
<h2><%: m.Year %>年<%: m.Month %>月</h2>
<table class="month">
<tr><th>日</th><th>一</th><th>二</th><th>三</th><th>四</th><th>五</th><th>六</th></tr>
<% for (int i = 0; i < m.list.Count; i += 7) { %><tr><% foreach (var d in m.list.Skip(i).Take(7)) { %>
<td><% if (d.IsCurrentMonth) { %><%: d.Date.Day %><% if (d.AdultSellPrice != null) { %><br /><span class="price" title="<%: d.Date.ToString("yyyy-MM-dd") %>">成人 <%: d.AdultSellPrice %> 儿童 <%: d.ChildSellPrice %> 余位 <%: d.Remain %></span><% } } %></td>
<% } %></tr><% } %>
</table>
<% } %>
</body>
</html>
