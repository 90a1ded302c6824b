<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var team = Model.TeamGroupModel; var states = (int[])ViewData["States"]; var names = new System.Collections.Generic.Dictionary<int, string> { { 1, "提交审核" }, { 2, "审核通过" }, { 3, "退回" }, { 4, "财务审核通过" } }; %>
<% foreach (var s in states) { %>
<form action="/TeamCheck/UpdateTeamGroupState" method="post">
<input type="hidden" name="code" value="<%: team.TramNum %>" /><input type="hidden" name="state" value="<%: s %>" />
<input type="hidden" name="ApprovalStatusAgo" value="<%: team.ApprovalStatus ?? 0 %>" /><input type="hidden" name="teamCheckCode" value="<%: Model.TeamCheckModel == null ? "" : Model.TeamCheckModel.CheckCode %>" />
<% if (s == 3 && ViewData["BackReasonsList"] != null) { %>退回原因 <select name="backReasons"><% foreach (var i in (List<SelectListItem>)ViewData["BackReasonsList"]) { %><option value="<%: i.Value %>"><%: i.Text %></option><% } %></select><% } %>
备注 <input type="text" name="remark" /> <input type="submit" value="<%: names[s] %>" />
</form>
<% } %>
