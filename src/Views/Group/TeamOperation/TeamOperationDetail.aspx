<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var team = Model.TeamGroupModel; ViewData["Detail"] = true; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团队详情</title></head>
<body>
<h1>团队详情 <%: team.TramNum %></h1>
<p>团名 <%: team.TramName %>；线路 <%: team.ProductName %>；出团日期 <%: team.LeaveDate == null ? "" : team.LeaveDate.Value.ToString("yyyy-MM-dd") %>；订单 <%: team.OrderCount %>；人数 <%: team.PeopleCount %>；领队 <%: team.Leader %></p>
<h2>订单</h2>
<% Html.RenderPartial("/Views/Group/TeamOperation/OrderRows.ascx", Model); %>
<h2>旅客</h2>
<table><% foreach (var t in Model.TravellerList) { %><tr><td><%: t.OrdersCode %></td><td><%: t.TravellerName %></td><td><%: t.CardNum %></td></tr><% } %></table>
<p><a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(team.TramNum) %>">团队操作</a></p>
</body>
</html>
