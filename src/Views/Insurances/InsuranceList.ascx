<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.InsuranceQModel>" %>
<% var list = Model.TeamGroupList; %>
<table id="teams" border="1">
<tr><th>团号</th><th>团名</th><th>出发日期</th><th>游客数</th><th>操作</th></tr>
<% foreach (var t in list) { %>
<tr>
<td><%= Html.Encode(t.TramNum) %></td>
<td><%= Html.Encode(t.TramName) %></td>
<td><%= t.LeaveDate.HasValue ? t.LeaveDate.Value.ToString("yyyy-MM-dd") : "" %></td>
<td><%= t.PeopleCount %></td>
<td><a href="<%= Url.Action("DetailInsurance", "Insurances", new { PayoutState = 0, TeamNum = t.TramNum, TramState = Model.TramState }) %>">查看</a>
<a href="<%= Url.Action("DetailInsurance", "Insurances", new { PayoutState = 1, TeamNum = t.TramNum, TramState = Model.TramState }) %>">编辑保险</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchInsurance", "Insurances") %>?TramNum=<%= Url.Encode(Model.TramNum) %>&amp;TramState=<%= Model.TramState %>&amp;PagedSetting.PagedIndex=<%= i %>&amp;PagedSetting.PagedSize=10"><%= i %></a>
<% } %></p>
