<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var sel = Model.SelResources ?? new string[0];
   var list = Model.HotResourcesList;
   var name = Model.HotResources == null ? null : Model.HotResources.ResourcesName; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源</title></head>
<body>
<h1>资源</h1>
<table id="resources" border="1">
<tr><th>资源编号</th><th>资源名称</th><th>类型</th><th>固定资源</th><th>选择</th></tr>
<% foreach (var r in list) { %>
<tr><td><%= Html.Encode(r.ResourcesCode) %></td><td><%= Html.Encode(r.ResourcesName) %></td><td><%= Html.Encode(r.ResourcesTypeValue) %></td><td><%= r.IsFixed == 1 ? "是" : "否" %></td>
<td><% if (sel.Contains(r.ResourcesCode)) { %>已选<% } else { %><form action="<%= Url.Action("SearchResources") %>" method="get"><% Html.RenderPartial("SelectedFields", sel.Concat(new[] { r.ResourcesCode }).ToArray()); %><input type="submit" value="选择" /></form><% } %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchResourcesList") %>?PagedSetting.PagedIndex=<%= i %>&amp;IsValid=<%= Model.IsValid %>&amp;HotResources.ResourcesName=<%= Url.Encode(name) %>&amp;InformationCode=<%= Url.Encode(Request["InformationCode"]) %>&amp;ChannelsCode=<%= Url.Encode(Request["ChannelsCode"]) %><%= string.Concat(sel.Select(s => "&amp;SelResources=" + Url.Encode(s))) %>"><%= i %></a>
<% } %></p>
<form action="<%= Url.Action("SearchResources") %>" method="get"><% Html.RenderPartial("SelectedFields", sel); %><p><input type="submit" value="返回" /></p></form>
</body>
</html>
