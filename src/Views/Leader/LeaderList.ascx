<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.LeaderQModel>" %>
<% var list = Model.HotLeaderList;
   var valid = (List<SelectListItem>)ViewData["IsValid"]; %>
<table id="list" border="1">
<tr><th>编号</th><th>姓名</th><th>性别</th><th>工号</th><th>身份证号</th><th>电话</th><th>状态</th><th>操作</th></tr>
<% foreach (var item in list) { var state = valid.FirstOrDefault(v => v.Value == item.IsValid.ToString()); %>
<tr>
<td><%= Html.Encode(item.LeaderCode) %></td>
<td><%= Html.Encode(item.Name) %></td>
<td><%= item.Sex == 1 ? "女" : "男" %></td>
<td><%= Html.Encode(item.JobNumber) %></td>
<td><%= Html.Encode(item.IdCard) %></td>
<td><%= Html.Encode(item.Phone) %></td>
<td><%= state == null ? "" : Html.Encode(state.Text) %></td>
<td><a href="<%= Url.Action("ModifyLeader", "Leader", new { LeaderCode = item.LeaderCode }) %>">修改</a>
<form action="<%= Url.Action("UpdateIsAvlid", "Leader", new { id = item.Id, isValid = item.IsValid == 1 ? 0 : 1 }) %>" method="post" style="display:inline"><input type="submit" value="<%= item.IsValid == 1 ? "设为无效" : "设为有效" %>" /></form>
<form action="<%= Url.Action("Delete", "Leader") %>?id=<%= item.Id %>" method="post" style="display:inline"><input type="submit" value="删除" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchLeader", "Leader") %>?PagedSetting.PagedIndex=<%= i %>&amp;HotLeader.Name=<%= Url.Encode(Request["HotLeader.Name"]) %>&amp;HotLeader.JobNumber=<%= Url.Encode(Request["HotLeader.JobNumber"]) %>&amp;HotLeader.IsValid=<%= Url.Encode(Request["HotLeader.IsValid"]) %>"><%= i %></a>
<% } %></p>
