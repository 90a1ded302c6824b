<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<% var paged = Model.PayInList as BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.VtPayInModel>; %>
<table id="payins" border="1">
<tr><th>编号</th><th>状态</th><th>合计</th><th>制单人</th><th>制单时间</th><th>提交时间</th><th></th></tr>
<% foreach (var item in Model.PayInList) { %>
<tr><td><%= Html.Encode(item.PayInCode) %></td><td><%= Html.Encode(item.PayInStateName) %></td><td><%= item.Total.ToString("0.00") %></td><td><%= Html.Encode(item.CreateName) %></td>
<td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= item.PayDate.HasValue ? item.PayDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td>
<td><a href="<%= Url.Action("DetailPayIn", new { PayInCode = item.PayInCode }) %>">详情</a> <a href="<%= Url.Action("ExportPayInExcel", new { PayInCode = item.PayInCode }) %>">导出</a></td></tr>
<% } %>
</table>
<% if (paged != null) { %><p>第 <%= paged.PagedIndex %> / <%= paged.PageCount %> 页，共 <%= paged.TotalCount %> 条</p><% } %>
