<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var list = Model.HotResourcesList;
   var name = Model.HotResources == null ? null : Model.HotResources.ResourcesName; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源</title></head>
<body>
<h1>为库存 <%= Html.Encode(Model.QuotaCode) %> 添加资源</h1>
<table id="resources" border="1">
<tr><th>资源编号</th><th>资源名称</th><th>类型</th><th>固定资源</th><th>选择</th></tr>
<% foreach (var r in list) { %>
<tr><td><%= Html.Encode(r.ResourcesCode) %></td><td><%= Html.Encode(r.ResourcesName) %></td><td><%= Html.Encode(r.ResourcesTypeValue) %></td><td><%= r.IsFixed == 1 ? "是" : "否" %></td>
<td><form action="<%= Url.Action("SaveQuotaResource") %>" method="post"><input type="hidden" name="QuotaCode" value="<%= Html.Encode(Model.QuotaCode) %>" /><input type="hidden" name="SelResources" value="<%= Html.Encode(r.ResourcesCode) %>" /><input type="submit" value="添加" /></form></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("MSearchResourcesList") %>?PagedSetting.PagedIndex=<%= i %>&amp;IsValid=<%= Model.IsValid %>&amp;QuotaCode=<%= Url.Encode(Model.QuotaCode) %>&amp;HotResources.ResourcesName=<%= Url.Encode(name) %>"><%= i %></a>
<% } %></p>
<p><a href="<%= Url.Action("MSearchQuotaResources", new { QuotaCode = Model.QuotaCode }) %>">已有资源</a></p>
</body>
</html>
