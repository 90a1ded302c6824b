<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var team = Model.TeamGroupModel; %>
<form action="/TeamTicket/SerachTravel" method="get"><p>团号 <input type="text" name="code" value="<%: team.TramNum %>" />
名单 <select name="isChina"><option value="1">国内</option><option value="3"<%= (string)Session["IsChina"] == "3" ? " selected=\"selected\"" : "" %>>出境</option></select> <input type="submit" value="查询" /></p></form>
<table id="team">
<tr><th>团号</th><td id="tramNum"><%: team.TramNum %></td><th>线路</th><td><%: team.ProductCode %> <%: team.ProductName %></td><th>出团日期</th><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(team.LeaveDate) %></td></tr>
</table>
