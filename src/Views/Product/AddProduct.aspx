<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>新增产品</title></head>
<body>
<h1>新增产品</h1>
<% Html.RenderPartial("ProductForm", Model); %>
<% if (!string.IsNullOrEmpty(Model.InformationCode)) { %>
<table id="pictures" border="1">
<tr><th>图片</th><th>名称</th></tr>
<% foreach (var p in Model.PictureModels) { %><tr><td><img src="<%= Html.Encode(p.PircturePath) %>" alt="" width="120" /></td><td><%= Html.Encode(p.PictureName) %></td></tr><% } %>
</table>
<p><a href="<%= Url.Action("ShowTabModifyProduct", "Product", new { InformationCode = Model.InformationCode }) %>">产品维护</a></p>
<% } %>
<p><a href="<%= Url.Action("ProductManagement", "ProductManagement") %>">产品管理</a></p>
</body>
</html>
