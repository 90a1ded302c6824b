<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<table id="roll" border="1">
<tr><th>收客单位</th><th>序号</th><th>姓名</th><th>儿童</th><th>拼音</th><th>性别</th><th>姓</th><th>名</th></tr>
<% int i = 0; string last = null; foreach (var t in Model.TravellerList) { %>
<tr><td><%: t.SupplierName == last ? "" : t.SupplierName %></td><td><%: ++i %></td><td><%: t.TravellerName %></td><td><%: t.IsChild %></td><td><%: t.TravellerSpell %></td><td><%: t.TravellerSex == 1 ? "女" : "男" %></td><td><%: t.Xing %></td><td><%: t.Ming %></td></tr>
<% last = t.SupplierName; } string label = "示例旅行社领队"; foreach (var l in Model.TeamLeaderList) { %>
<tr><td><%: label %></td><td><%: ++i %></td><td><%: l.LeaderName %></td><td></td><td><%: l.TravellerSpell %></td><td><%: l.Sex == 1 ? "女" : "男" %></td><td><%: l.Xing %></td><td><%: l.Ming %></td></tr>
<% label = ""; } %>
</table>
<p id="counts">旅客 <%: Model.TravellerList.Count %> 人，领队 <%: Model.TeamLeaderList.Count %> 人，共 <%: Model.TeamLeaderList.Count + Model.TravellerList.Count %> 人</p>
