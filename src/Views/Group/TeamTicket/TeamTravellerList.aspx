<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var team = Url.Encode(Model.TeamGroupModel.TramNum); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>出行人名单报表</title></head>
<body>
<h1>出行人名单报表 <%: Model.TeamGroupModel.TramNum %></h1>
<form action="/TeamTicket/ModifyTraveller" method="get"><p>团号 <input type="text" name="code" value="<%: Model.TeamGroupModel.TramNum %>" />
名单 <select name="visaType"><option value="1">国内</option><option value="3"<%= Model.IsChina == 1 ? " selected=\"selected\"" : "" %>>出境</option></select> <input type="submit" value="查询" /></p></form>
<p>线路 <%: Model.TeamGroupModel.ProductCode %> <%: Model.TeamGroupModel.ProductName %>，出团日期 <%: BELTETRA.Core.Tools.Convertor.ToDateFormat(Model.TeamGroupModel.LeaveDate) %></p>
<% Html.RenderPartial("/Views/Group/TeamTicket/RollRows.ascx", Model); %>
<% if (!string.IsNullOrEmpty(team)) { %>
<p><a href="/TeamTicket/ModifyTraveller?code=<%= team %>&amp;isPrint=1">打印</a>
<a href="/TeamTicket/PrintTravelRoll?teamNum=<%= team %>&amp;Ischina=<%: Model.IsChina %>">导出 Excel</a></p>
<% } %>
</body>
</html>
