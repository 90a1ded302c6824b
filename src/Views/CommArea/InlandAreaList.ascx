<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CommAreaQModel>" %>
<% var list = Model.InlandDestinationList; %>
<table border="1">
<tr><th>编号</th><th>目的地</th><th>拼音</th><th>省份</th><th>区域</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.Code) %></td><td><%= Html.Encode(item.AreaName) %></td><td><%= Html.Encode(item.PinYin) %></td><td><%= Html.Encode(item.ParentName) %></td><td><%= Html.Encode(item.RegionName) %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; list.PageCount > 1 && i <= list.PageCount; i++) { %>
<a class="page" data-page="<%= i %>" href="<%= Url.Action("InlandPaging", "CommArea") %>?PagedSetting.PagedIndex=<%= i %>&amp;InlandAreaModel.Code=<%= Url.Encode(Model.InlandAreaModel.Code) %>&amp;InlandProvinceModel.Code=<%= Url.Encode(Model.InlandProvinceModel.Code) %>"><%= i %></a>
<% } %></p>
