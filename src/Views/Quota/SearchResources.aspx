<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<% var sel = Model.SelResources ?? new string[0]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>选择资源</title></head>
<body>
<h1>选择资源</h1>
<p id="selected">已选：<%= Html.Encode(string.Join(", ", sel)) %></p>
<form action="<%= Url.Action("SearchResourcesList") %>" method="get">
<% Html.RenderPartial("SelectedFields", sel); %>
<input type="hidden" name="IsValid" value="2" />
<p>资源名称 <input type="text" name="HotResources.ResourcesName" /> <input type="submit" value="查询" /></p>
</form>
<form action="<%= Url.Action("SearchQuotaResources") %>" method="get"><% Html.RenderPartial("SelectedFields", sel); %><p><input type="submit" value="已选资源" /></p></form>
<form action="<%= Url.Action("AddQuotas") %>" method="get"><% Html.RenderPartial("SelectedFields", sel); %><p><input type="submit" value="返回批量添加" /></p></form>
</body>
</html>
