<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CommAreaQModel>" %>
<% var list = Model.ForeignDestinationList; %>
<table border="1">
<tr><th>编号</th><th>目的地</th><th>拼音</th><th>国家</th><th>区域</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.Code) %></td><td><%= Html.Encode(item.AreaName) %></td><td><%= Html.Encode(item.PinYin) %></td><td><%= Html.Encode(item.ParentName) %></td><td><%= Html.Encode(item.RegionName) %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; list.PageCount > 1 && i <= list.PageCount; i++) { %>
<a class="page" data-page="<%= i %>" href="<%= Url.Action("ForeignPaging", "CommArea") %>?PagedSetting.PagedIndex=<%= i %>&amp;ForeignAreaModel.Code=<%= Url.Encode(Model.ForeignAreaModel.Code) %>&amp;ForeignNation.Code=<%= Url.Encode(Model.ForeignNation.Code) %>"><%= i %></a>
<% } %></p>
