<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<table id="leaders">
<tr><th>领队编号</th><th>姓名</th><th>性别</th><th>证件类型</th><th>证件号</th><th>电话</th><th>操作</th></tr>
<% foreach (var l in Model.TeamLeaderList) { %>
<tr><td><%: l.LeaderNum %></td><td><%: l.LeaderName %></td><td><%: l.Sex == 0 ? "男" : "女" %></td><td><%: l.LeaderPapersTypeValue == null ? "" : l.LeaderPapersTypeValue.Value %></td><td><%: l.PapersNum %></td><td><%: l.Phone %></td>
<td><a href="/TeamOperation/ModifyTeamLeader?code=<%: Url.Encode(l.TeamLeaderCode) %>">修改</a>
<a href="/TeamOperation/DeleteTeamLeader?code=<%: Url.Encode(l.TeamLeaderCode) %>&amp;teamnum=<%: Url.Encode(l.TeamNum) %>">删除</a>
<a href="/TeamOperation/QueryLeaderVisa?teamCode=<%: Url.Encode(l.TeamNum) %>&amp;leaderCode=<%: Url.Encode(l.TeamLeaderCode) %>&amp;leaderName=<%: Url.Encode(l.LeaderName) %>">签证</a></td></tr>
<% } %>
</table>
