<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var teamCode = Request["teamCode"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>选择领队</title></head>
<body>
<h1>选择领队</h1>
<form action="/TeamOperation/QueryLeader" method="get"><p><input type="hidden" name="teamCode" value="<%: teamCode %>" />姓名 <input type="text" name="HotLeaderModel.Name" /> <input type="submit" value="查询" /></p></form>
<table id="leaders">
<tr><th>领队编号</th><th>姓名</th><th>性别</th><th>电话</th><th></th></tr>
<% foreach (var l in Model.HotLeaderList) { %>
<tr><td><%: l.LeaderCode %></td><td><%: l.Name %></td><td><%: l.Sex == 0 ? "男" : "女" %></td><td><%: l.Phone %></td>
<td><form action="/TeamOperation/AddTeamLeader" method="post"><input type="hidden" name="TeamGroupModel.TramNum" value="<%: teamCode %>" /><input type="hidden" name="TeamLeaderModel.LeaderNum" value="<%: l.LeaderCode %>" /><input type="submit" value="加入团" /></form></td></tr>
<% } %>
</table>
<p>第 <%: Model.HotLeaderList.PagedIndex %>/<%: Model.HotLeaderList.PageCount %> 页
<% for (int i = 1; i <= Model.HotLeaderList.PageCount; i++) { %><a href="/TeamOperation/QueryLeader?teamCode=<%: Url.Encode(teamCode) %>&amp;PagedSetting.PagedIndex=<%: i %>"><%: i %></a> <% } %></p>
<p><a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(teamCode) %>">返回团队</a></p>
</body>
</html>
