<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<table id="history">
<tr><th>操作时间</th><th>操作人</th><th>操作内容</th></tr>
<% foreach (var h in Model.TeamHistoryList) { %>
<tr><td><%: h.OperateDate.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%: h.OperatorName %></td><td><%: h.OperatorContent %></td></tr>
<% } %>
</table>
