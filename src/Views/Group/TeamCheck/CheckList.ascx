<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<% var act = (string)ViewData["ListAction"]; var open = (string)ViewData["OpenAction"]; var role = Request["isRole"]; var t = Model.TeamGroupModel; var list = Model.TeamCheckList; %>
<form action="/TeamCheck/<%: act %>" method="get">
<input type="hidden" name="isRole" value="<%: role %>" />
团号 <input type="text" name="TeamGroupModel.TramNum" value="<%: t.TramNum %>" /> 线路 <input type="text" name="TeamGroupModel.ProductName" value="<%: t.ProductName %>" />
<% if (ViewData["LineClassList"] != null) { %>线路类别 <select name="TeamGroupModel.RouteType"><% foreach (var i in (List<SelectListItem>)ViewData["LineClassList"]) { %><option value="<%: i.Value == "" ? "0" : i.Value %>"<%= i.Value == t.RouteType.ToString() ? " selected" : "" %>><%: i.Text %></option><% } %></select><% } %>
<% if (ViewData["ApprovalStatusList"] != null) { %>审核状态 <select name="TeamGroupModel.ApprovalStatus"><% foreach (var i in (List<SelectListItem>)ViewData["ApprovalStatusList"]) { %><option value="<%: i.Value %>"<%= i.Value == (t.ApprovalStatus == null ? "" : t.ApprovalStatus.ToString()) ? " selected" : "" %>><%: i.Text %></option><% } %></select><% } %>
<input type="submit" value="查询" />
</form>
<table id="teams" border="1">
<tr><th>团号</th><th>线路</th><th>出团日期</th><th>线路类别</th><th>审核状态</th><th>操作</th></tr>
<% foreach (var g in list) { %>
<tr><td><%: g.TramNum %></td><td><%: g.ProductName %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(g.LeaveDate) %></td><td><%: g.RouteTypeValue == null ? "" : g.RouteTypeValue.Value %></td><td><%: g.ApprovalStatusValue == null ? "" : g.ApprovalStatusValue.Value %></td>
<td><a href="/TeamCheck/<%: open %>?code=<%: Url.Encode(g.TramNum) %>">单团核算</a></td></tr>
<% } %>
</table>
<p>第 <%: list.PagedIndex %>/<%: list.PageCount %> 页，共 <%: list.TotalCount %> 团
<% for (int i = 1; i <= list.PageCount; i++) { %><a href="/TeamCheck/<%: act %>?isRole=<%: role %>&amp;TeamGroupModel.TramNum=<%: Url.Encode(t.TramNum) %>&amp;PagedSetting.PagedIndex=<%: i %>"><%: i %></a> <% } %></p>
