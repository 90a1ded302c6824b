<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>价格日历</title></head>
<body>
<% foreach (var m in Model.DateList) {
   Func<int, int, string> link = (y, mo) => Url.Action("Tour") + "?date=" + y + "-" + mo.ToString("00") + "-01&amp;productCode=" + Url.Encode(Model.line_id) + "&amp;channelsType=" + Model.ChannelsType; %>
<h1>价格日历：<%= m.Year %>年<%= m.Month %>月</h1>
<p><a href="<%= link(m.LastYear, m.LastMonth) %>">上月</a> <a href="<%= link(m.NextYear, m.NextMonth) %>">下月</a></p>
<table border="1">
<tr><th>日</th><th>一</th><th>二</th><th>三</th><th>四</th><th>五</th><th>六</th></tr>
<% for (int i = 0; i < m.list.Count; i++) { var d = m.list[i]; %>
<%= i % 7 == 0 ? "<tr>" : "" %><td id="d<%= d.Date.ToString("yyyy-MM-dd") %>"><% if (d.IsCurrentMonth) { %><%= d.Date.Day %><% if (d.AdultSellPrice != null) { %><br />成人 <%= d.AdultSellPrice.Value.ToString("0.00") %><br />儿童 <%= d.ChildSellPrice.Value.ToString("0.00") %><br />余位 <%= d.Remain %><% } } %></td><%= i % 7 == 6 ? "</tr>" : "" %>
<% } %>
</table>
<% } %>
</body>
</html>
