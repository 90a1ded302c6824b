<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团队保险</title></head>
<body>
<% var t = Model.TeamGroupModel; %>
<h1>团队保险 <%: t.TramNum %></h1>
<table id="team">
<tr><th>团名</th><td><%: t.TramName %></td><th>产品</th><td><%: t.ProductCode %> <%: t.ProductName %></td></tr>
<tr><th>出团日期</th><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.LeaveDate) %></td><th>线路类别</th><td><%: t.RouteTypeValue == null ? "" : t.RouteTypeValue.Value %></td></tr>
<tr><th>订单数</th><td><%: t.OrderCount %></td><th>投保人数</th><td id="people"><%: t.PeopleCount %></td></tr>
<tr><th>是否成团</th><td><%: t.TramStateValue == null ? "" : t.TramStateValue.Value %></td><th></th><td></td></tr>
</table>
<p><a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(t.TramNum) %>">团队名单</a></p>
</body>
</html>
