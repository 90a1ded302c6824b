<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<table id="agents" border="1">
<tr><th>坐席工号</th><th>姓名</th><th>状态</th></tr>
<% foreach (var agent in Model.AgentLsit) { %>
<tr><td><%= Html.Encode(agent.GcCode) %></td><td><%= Html.Encode(agent.GcName) %></td><td><%= Html.Encode(agent.GcState) %></td></tr>
<% } %>
</table>
