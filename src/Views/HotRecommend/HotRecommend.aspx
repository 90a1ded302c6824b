<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotRecommendQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>推荐板块</title></head>
<body>
<h1>推荐板块</h1>
<p><a href="<%= Url.Action("ModifyHotRecommend", "HotRecommend") %>">添加板块</a></p>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>说明</th><th>添加时间</th><th>操作</th></tr>
<% foreach (var item in Model.HotRecommendList) { %>
<tr>
<td><%= Html.Encode(item.RecommendModuleCode) %></td>
<td><%= Html.Encode(item.RecommendModuleName) %></td>
<td><%= Html.Encode(item.Remarks) %></td>
<td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="<%= Url.Action("ModifyHotRecommend", "HotRecommend", new { code = item.RecommendModuleCode }) %>">修改</a>
<a href="<%= Url.Action("SearchHotProductRecommend", "HotRecommend", new { code = item.RecommendModuleCode }) %>">板块产品</a>
<form action="<%= Url.Action("DeteleHtRecommend", "HotRecommend") %>" method="post" style="display:inline">
<input type="hidden" name="code" value="<%= item.RecommendModuleId %>" />
<input type="hidden" name="hotCode" value="<%= Html.Encode(item.RecommendModuleCode) %>" />
<input type="submit" value="删除" /></form></td>
</tr>
<% } %>
</table>
</body>
</html>
