<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.LeavingReportList; %>
<table id="leaving" border="1">
<tr><th>编号</th><th>工号</th><th>姓名</th><th>事由</th><th>离席时间</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.LeavingCode) %></td><td><%= Html.Encode(item.StaffNo) %></td><td><%= Html.Encode(item.StaffName) %></td><td><%= Html.Encode(item.LeavingsubjectName.Value) %></td><td><%= item.LeavingDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a href="<%= Url.Action("LeavingQuery", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "PagedSetting.PagedIndex", i } }) %>"><%= i %></a><% } %></p>
