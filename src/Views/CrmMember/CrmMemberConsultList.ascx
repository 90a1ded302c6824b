<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<% var list = Model.CrmMemberConsultList;
   Func<string, string> cond = name => Url.Encode(Request["CrmMemberConsultInfo." + name]); %>
<meta charset="utf-8" />
<table id="list" border="1">
<tr><th>编号</th><th>会员</th><th>线路类型</th><th>标题</th><th>咨询时间</th><th>回复人</th><th>回复时间</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= item.Id %></td>
<td><%= Html.Encode(item.MemName) %></td>
<td><%= Html.Encode(item.LineTypeName) %></td>
<td><%= Html.Encode(item.Title) %></td>
<td><%= item.ConsultDate.HasValue ? item.ConsultDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td>
<td><%= Html.Encode(item.RepposterName) %></td>
<td><%= item.RepposterDate.HasValue ? item.RepposterDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td>
<td><a href="<%= Url.Action("InitReplayConsult", "CrmMember", new { consultId = item.Id }) %>">查看/回复</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("CrmMemberConsultPaging", "CrmMember") %>?PagedSetting.PagedIndex=<%= i %>&amp;CrmMemberConsultInfo.State=<%= cond("State") %>&amp;CrmMemberConsultInfo.LineType=<%= cond("LineType") %>&amp;CrmMemberConsultInfo.MemName=<%= cond("MemName") %>&amp;CrmMemberConsultInfo.Title=<%= cond("Title") %>"><%= i %></a>
<% } %></p>
