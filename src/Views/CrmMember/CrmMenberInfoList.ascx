<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<% var list = Model.CrmMemberList;
   Func<string, string> cond = name => Url.Encode(Request["CrmMember." + name] ?? Request[name]); %>
<meta charset="utf-8" />
<p><a href="<%= Url.Action("InitAuditCrmMember") %>">重新查询</a></p>
<table id="list" border="1">
<tr><th>会员编号</th><th>姓名</th><th>手机</th><th>等级</th><th>审核状态</th><th>会员状态</th><th>是否有效</th><th>会员来源</th><th>注册时间</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.MemCode) %></td>
<td><%= Html.Encode(item.Name) %></td>
<td><%= Html.Encode(item.Mobile) %></td>
<td><%= Html.Encode(item.LevelCodeName) %></td>
<td><%= Html.Encode(item.CheckStateName) %></td>
<td style="color:<%= item.StateColor %>"><%= Html.Encode(item.StateName) %></td>
<td><%= Html.Encode(item.IsValidName) %></td>
<td><%= Html.Encode(item.MemSourceName) %></td>
<td><%= item.RegisterDate.HasValue ? item.RegisterDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td>
<td><a href="<%= Url.Action("InitCrmMemberDetail", new { membercode = item.MemCode, code = item.DistributorsCode }) %>">详情</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("CrmMemberPaging") %>?PagedSetting.PagedIndex=<%= i %>&amp;CrmMember.MemCode=<%= cond("MemCode") %>&amp;CrmMember.Name=<%= cond("Name") %>&amp;CrmMember.Mobile=<%= cond("Mobile") %>&amp;CrmMember.State=<%= cond("State") %>&amp;CrmMember.MemSource=<%= cond("MemSource") %>"><%= i %></a>
<% } %></p>
