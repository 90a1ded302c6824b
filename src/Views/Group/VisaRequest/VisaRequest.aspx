<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var team = Model.TeamGroupModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>签证请款</title></head>
<body>
<h1>签证请款</h1>
<form action="/VisaPay/SeachVisa" method="get"><p>团号 <input type="text" name="teamCode" value="<%: team.TramNum %>" /> <input type="submit" value="查询" /></p></form>
<table id="team">
<tr><th>团号</th><td id="tramNum"><%: team.TramNum %></td><th>团名</th><td><%: team.TramName %></td></tr>
<tr><th>出团日期</th><td><%: team.LeaveDate == null ? "" : team.LeaveDate.Value.ToString("yyyy-MM-dd") %></td><th>人数</th><td><%: team.PeopleCount %></td></tr>
</table>
<p><a href="/VisaPay/ViewPage?teamcode=<%: Url.Encode(team.TramNum) %>">签证付款</a>
<a href="/VisaPay/SeachVisaPayList?teamCode=<%: Url.Encode(team.TramNum) %>">请款记录</a></p>
<h2>签证成本</h2>
<% Html.RenderPartial("~/Views/Group/VisaRequest/VisaList.ascx", Model); %>
<h2>签证请款记录</h2>
<% Html.RenderPartial("~/Views/Group/VisaRequest/VisaPayList.ascx", Model); %>
</body>
</html>
