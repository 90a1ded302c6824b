<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var list = Model.SelQuotaResources; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存资源</title></head>
<body>
<h1>库存 <%= Html.Encode(Model.QuotaCode) %> 的资源</h1>
<table id="resources" border="1">
<tr><th>资源编号</th><th>资源名称</th><th>类型</th><th>固定资源</th><th>操作</th></tr>
<% foreach (var r in list) { %>
<tr><td><%= Html.Encode(r.ResourcesCode) %></td><td><%= Html.Encode(r.ResourcesName) %></td><td><%= Html.Encode(r.ResourcesTypeValue) %></td><td><%= r.IsFixed == 1 ? "是" : "否" %></td>
<td><form action="<%= Url.Action("DeleteQuotaResource") %>" method="post"><input type="hidden" name="QuotaCode" value="<%= Html.Encode(Model.QuotaCode) %>" /><input type="hidden" name="ResourcesCode" value="<%= Html.Encode(r.ResourcesCode) %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("MSearchQuotaResources") %>?PagedSetting.PagedIndex=<%= i %>&amp;QuotaCode=<%= Url.Encode(Model.QuotaCode) %>"><%= i %></a>
<% } %></p>
<form action="<%= Url.Action("CheckQuotaResourceById") %>" method="post"><p><input type="hidden" name="QuotaCode" value="<%= Html.Encode(Model.QuotaCode) %>" /><input type="submit" value="检查是否有固定资源" />
<a href="<%= Url.Action("MSearchResources", new { QuotaCode = Model.QuotaCode }) %>">添加资源</a></p></form>
</body>
</html>
