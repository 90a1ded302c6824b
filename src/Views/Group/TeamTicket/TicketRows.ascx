<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var edit = ViewData["Edit"] != null; %>
<table id="names" border="1">
<tr><th>序号</th><th>姓名</th><th>拼音</th><th>性别</th><th>证件类型</th><th>证件号</th><th>签发日期</th><th>签发地</th><th>有效期</th><th>出生日期</th><th>出生地</th><th>备注</th><% if (edit) { %><th></th><% } %></tr>
<% int i = 0; foreach (var l in Model.TeamLeaderList) { %>
<tr><td><%: ++i %></td><td><%: l.LeaderName %></td><td><%: l.TravellerSpell %></td><td><%: l.Sex == 1 ? "女" : "男" %></td><td><%: l.LeaderPapersTypeValue == null ? "" : l.LeaderPapersTypeValue.Value %></td><td><%: l.PapersNum %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(l.IssueDate) %></td><td><%: l.IssueAt %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(l.Validity) %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(l.Birthday) %></td><td><%: l.Birthplace %></td><td>领队</td>
<% if (edit) { %><td><a href="/TeamTicket/ModifyUpdateTraveller?code=<%: Url.Encode(l.TeamLeaderCode) %>&amp;isLeader=1">修改</a></td><% } %></tr>
<% } foreach (var t in Model.TravellerList) { %>
<tr><td><%: ++i %></td><td><%: t.TravellerName %></td><td><%: t.TravellerSpell %></td><td><%: t.TravellerSex == 1 ? "女" : "男" %></td><td><%: t.CardTypeName == null ? "" : t.CardTypeName.Value %></td><td><%: t.CardNum %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.IssueDate) %></td><td><%: t.IssueAt %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.Validity) %></td><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.TravellerBirthday) %></td><td><%: t.Birthplace %></td><td><%: t.IsChild %></td>
<% if (edit) { %><td><a href="/TeamTicket/ModifyUpdateTraveller?code=<%: Url.Encode(t.TravellerCode) %>&amp;isLeader=0">修改</a></td><% } %></tr>
<% } %>
</table>
<p id="counts">领队 <%: Model.TeamLeaderList.Count %> 人，旅客 <%: Model.TravellerList.Count %> 人，共 <%: Model.TeamLeaderList.Count + Model.TravellerList.Count %> 人</p>
