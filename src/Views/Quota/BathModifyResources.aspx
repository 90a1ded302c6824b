<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var quotas = Model.SelQuotas ?? new string[0];
   var list = Model.HotResourcesList; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>设置库存资源</title></head>
<body>
<h1>设置库存资源</h1>
<p id="quotas">库存：<%= Html.Encode(string.Join(", ", quotas)) %></p>
<form action="<%= Url.Action("BathSaveQuotaResources") %>" method="post">
<% foreach (var q in quotas) { %><input type="hidden" name="SelQuotas" value="<%= Html.Encode(q) %>" /><% } %>
<table id="resources" border="1">
<tr><th>选择</th><th>资源编号</th><th>资源名称</th><th>类型</th><th>固定资源</th></tr>
<% foreach (var r in list) { %>
<tr><td><input type="checkbox" name="SelResources" value="<%= Html.Encode(r.ResourcesCode) %>" /></td><td><%= Html.Encode(r.ResourcesCode) %></td><td><%= Html.Encode(r.ResourcesName) %></td><td><%= Html.Encode(r.ResourcesTypeValue) %></td><td><%= r.IsFixed == 1 ? "是" : "否" %></td></tr>
<% } %>
</table>
<p><input type="submit" value="保存为选中库存的资源" /></p>
</form>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("GetAllResourceList") %>?PagedSetting.PagedIndex=<%= i %>&amp;IsValid=<%= Model.IsValid %><%= string.Concat(quotas.Select(q => "&amp;SelQuotas=" + Url.Encode(q))) %>"><%= i %></a>
<% } %></p>
</body>
</html>
