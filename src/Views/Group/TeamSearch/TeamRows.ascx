<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.TeamGroupModel>>" %>
<% var link = (string)ViewData["TeamLink"]; var page = (string)ViewData["PageLink"]; %>
<table id="teams">
<tr><th>团号</th><th>团名</th><th>产品</th><th>出团日期</th><th>回团日期</th><th>线路类别</th><th>订单数</th><th>人数</th><th>是否成团</th></tr>
<% foreach (var t in Model) { %>
<tr><td><a href="<%: link + Url.Encode(t.TramNum) %>"><%: t.TramNum %></a></td><td><%: t.TramName %></td><td><%: t.ProductCode %> <%: t.ProductName %></td>
<td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.LeaveDate) %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.StopDate) %></td>
<td><%: t.RouteTypeValue == null ? "" : t.RouteTypeValue.Value %></td><td><%: t.OrderCount %></td><td><%: t.PeopleCount %></td><td><%: t.TramStateValue == null ? "" : t.TramStateValue.Value %></td></tr>
<% } %>
</table>
<p>第 <%: Model.PagedIndex %>/<%: Model.PageCount %> 页，共 <%: Model.TotalCount %> 团
<% for (int i = 1; i <= Model.PageCount; i++) { %><a href="<%: page + i %>"><%: i %></a> <% } %></p>
