<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.AgentList; %>
<table id="employees" border="1">
<tr><th>工号</th><th>姓名</th><th>坐席工号</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.EmployeeCode) %></td><td><%= Html.Encode(item.EmployeeName) %></td>
<td><form action="<%= Url.Action("SaveEmployee", "CallCenter") %>" method="post">
<input type="hidden" name="CcAgentModel.AgentId" value="<%= item.AgentId %>" />
<input type="hidden" name="CcAgentModel.EmployeeCode" value="<%= Html.Encode(item.EmployeeCode) %>" />
<input type="text" name="CcAgentModel.AgentCode" value="<%= Html.Encode(item.AgentCode) %>" /> <input type="submit" value="保存" /></form></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a href="<%= Url.Action("EmployeeQuery", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Employee.Code", Model.Employee == null ? "" : Model.Employee.Code }, { "Employee.Name", Model.Employee == null ? "" : Model.Employee.Name }, { "PagedSetting.PagedIndex", i } }) %>"><%= i %></a><% } %></p>
