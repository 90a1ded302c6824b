<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<table id="names">
<tr><th>序号</th><th>姓名</th><th>姓</th><th>名</th><th>性别</th><th>出生日期</th><th>证件类型</th><th>证件号</th><th>备注</th></tr>
<% int i = 0; foreach (var l in Model.TeamLeaderList) { %>
<tr><td><%: ++i %></td><td><%: l.LeaderName %></td><td><%: l.Xing %></td><td><%: l.Ming %></td><td><%: l.Sex == 0 ? "男" : "女" %></td><td><%: l.Birthday == null ? "" : l.Birthday.Value.ToString("yyyy-MM-dd") %></td><td><%: l.LeaderPapersTypeValue == null ? "" : l.LeaderPapersTypeValue.Value %></td><td><%: l.PapersNum %></td><td>领队</td></tr>
<% } foreach (var t in Model.TravellerList) { %>
<tr><td><%: ++i %></td><td><%: t.TravellerName %></td><td><%: t.Xing %></td><td><%: t.Ming %></td><td><%: t.TravellerSex == 0 ? "男" : t.TravellerSex == 1 ? "女" : "" %></td><td><%: t.TravellerBirthday == null ? "" : t.TravellerBirthday.Value.ToString("yyyy-MM-dd") %></td><td><%: t.CardTypeName == null ? "" : t.CardTypeName.Value %></td><td><%: t.CardNum %></td><td></td></tr>
<% } %>
</table>
<p id="counts">领队 <%: Model.TeamLeaderList.Count %> 人，旅客 <%: Model.TravellerList.Count %> 人，共 <%: Model.TeamLeaderList.Count + Model.TravellerList.Count %> 人</p>
