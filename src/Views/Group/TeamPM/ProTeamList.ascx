<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<table id="quotas">
<tr><th>团号</th><th>产品</th><th>出团日期</th><th>回团日期</th><th>最少成团人数</th><th>渠道</th><th>配额</th><th>浮动配额</th><th>已用</th><th>可用</th></tr>
<% foreach (var t in Model.TeamGroupList) { foreach (var c in t.HotChannels) { %>
<tr><td><a href="/TeamPM/QueryTeamModel?teamCode=<%: Url.Encode(t.TramNum) %>"><%: t.TramNum %></a></td><td><%: t.ProductName %></td>
<td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.LeaveDate) %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.StopDate) %></td><td><%: t.MinClusteringNum %></td>
<td><%: c.ChannelsName %></td><td><%: c.HotQuotaModel.BasicQuota %></td><td><%: c.HotQuotaModel.FloatingQuota %></td><td><%: c.HotQuotaModel.UsedQuota %></td><td><%: c.HotQuotaModel.AvailableQuota %></td></tr>
<% } } %>
</table>
<p>第 <%: Model.TeamGroupList.PagedIndex %>/<%: Model.TeamGroupList.PageCount %> 页，共 <%: Model.TeamGroupList.TotalCount %> 团
<% for (int i = 1; i <= Model.TeamGroupList.PageCount; i++) { %><a href="/TeamSearch/SearchTeamPage?PagedSetting.PagedIndex=<%: i %>"><%: i %></a> <% } %></p>
