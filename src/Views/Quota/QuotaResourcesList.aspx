<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var sel = Model.SelResources ?? new string[0];
   var list = Model.SelQuotaResources; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>已选资源</title></head>
<body>
<h1>已选资源</h1>
<table id="resources" border="1">
<tr><th>资源编号</th><th>资源名称</th><th>类型</th><th>固定资源</th><th>操作</th></tr>
<% foreach (var r in list) { %>
<tr><td><%= Html.Encode(r.ResourcesCode) %></td><td><%= Html.Encode(r.ResourcesName) %></td><td><%= Html.Encode(r.ResourcesTypeValue) %></td><td><%= r.IsFixed == 1 ? "是" : "否" %></td>
<td><form action="<%= Url.Action("SearchQuotaResources") %>" method="get"><% Html.RenderPartial("SelectedFields", sel.Where(s => s != r.ResourcesCode).ToArray()); %><input type="submit" value="移除" /></form></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchQuotaResources") %>?PagedSetting.PagedIndex=<%= i %>&amp;InformationCode=<%= Url.Encode(Request["InformationCode"]) %>&amp;ChannelsCode=<%= Url.Encode(Request["ChannelsCode"]) %><%= string.Concat(sel.Select(s => "&amp;SelResources=" + Url.Encode(s))) %>"><%= i %></a>
<% } %></p>
<form action="<%= Url.Action("SearchResources") %>" method="get"><% Html.RenderPartial("SelectedFields", sel); %><p><input type="submit" value="继续选择" /></p></form>
<form action="<%= Url.Action("AddQuotas") %>" method="get"><% Html.RenderPartial("SelectedFields", sel); %><p><input type="submit" value="返回批量添加" /></p></form>
</body>
</html>
