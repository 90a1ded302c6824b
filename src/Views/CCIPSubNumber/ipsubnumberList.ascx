<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CCIPSubNumberQModel>" %>
<% var list = Model.CCIPSubNumberModelList;
   var search = Model.CCIPSubNumberModel ?? new BELTETRA.NewModels.Model.Vacation.CCIPSubNumberModel(); %>
<table id="list" border="1">
<tr><th>编号</th><th>IP地址</th><th>分机号</th><th>创建时间</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= item.IPSubNumber_Id %></td>
<td><%= Html.Encode(item.IPAddress) %></td>
<td><%= Html.Encode(item.SubNumber) %></td>
<td><%= item.CreatedDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="<%= Url.Action("InitPageByCode", new { code = item.IPSubNumber_Id }) %>">编辑</a>
<form action="<%= Url.Action("Delete") %>" method="post" style="display:inline">
<input type="hidden" name="CCIPSubNumberModel.IPSubNumber_Id" value="<%= item.IPSubNumber_Id %>" />
<input type="submit" value="删除" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("GetPageList") %>?PagedSetting.PagedIndex=<%= i %>&amp;CCIPSubNumberModel.IPAddress=<%= Url.Encode(search.IPAddress) %>&amp;CCIPSubNumberModel.SubNumber=<%= Url.Encode(search.SubNumber) %>"><%= i %></a>
<% } %></p>
