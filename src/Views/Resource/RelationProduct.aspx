<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>使用资源的产品</title></head>
<body>
<% var list = Model.InfoList; %>
<h1>使用资源 <%= Html.Encode(Model.ResourcesCode) %> 的产品</h1>
<table id="products" border="1">
<tr><th>产品编号</th><th>产品名称</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.InformationCode) %></td><td><%= Html.Encode(item.InformationName) %></td>
<td><a href="<%= Url.Action("SearchQuota", "Resource", new { InformationCode = item.InformationCode, ResourcesCode = Model.ResourcesCode }) %>">渠道库存</a></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchRelationProduct", "Resource") %>?ResourcesCode=<%= Url.Encode(Model.ResourcesCode) %>&amp;PagedSetting.PagedIndex=<%= i %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("RefreshSearch", "Resource") %>">返回资源列表</a></p>
</body>
</html>
