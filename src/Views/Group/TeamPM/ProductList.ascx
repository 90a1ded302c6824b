<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<table id="products">
<tr><th>产品编号</th><th>产品名称</th><th>出发城市</th><th>类型</th><th>线路类别</th><th>行程天数</th><th>操作</th></tr>
<% foreach (var p in Model.InfoList) { %>
<tr><td><%: p.InformationCode %></td><td><%: p.InformationName %></td><td><%: p.DepartcityValue == null ? "" : p.DepartcityValue.Value %></td>
<td><%: p.TypeValue == null ? "" : p.TypeValue.Value %></td><td><%: p.LineClassValue == null ? "" : p.LineClassValue.Value %></td><td><%: p.TravelDays %></td>
<td><a href="/TeamPM/QueryTeamList?productCode=<%: Url.Encode(p.InformationCode) %>&amp;productName=<%: Url.Encode(p.InformationName) %>">团</a>
<a href="/TeamPM/Tours/<%: Url.Encode(p.InformationCode) %>">价格日历</a></td></tr>
<% } %>
</table>
<p>第 <%: Model.InfoList.PagedIndex %>/<%: Model.InfoList.PageCount %> 页，共 <%: Model.InfoList.TotalCount %> 个产品
<% for (int i = 1; i <= Model.InfoList.PageCount; i++) { %><a href="/TeamPM/QueryProductPage?HotInformationModel.State=5&amp;PagedSetting.PagedIndex=<%: i %>"><%: i %></a> <% } %></p>
