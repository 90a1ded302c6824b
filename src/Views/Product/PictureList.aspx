<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotPictureQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品图片</title></head>
<body>
<h1>产品图片：<%= Html.Encode(Model.InofrmationNum) %></h1>
<table id="pictures" border="1">
<tr><th>图片</th><th>名称</th><th>操作</th></tr>
<% foreach (var p in Model.Models) { %>
<tr><td><img src="<%= Html.Encode(p.PircturePath) %>" alt="" width="120" /></td><td><%= Html.Encode(p.PictureName) %></td>
<td><form action="<%= Url.Action("DeletePicture", "Product") %>" method="post"><input type="hidden" name="PictureId" value="<%= p.PictureId %>" /><input type="hidden" name="InofrmationNum" value="<%= Html.Encode(p.InofrmationNum) %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("ShowTabModifyProduct", "Product", new { InformationCode = Model.InofrmationNum }) %>">产品维护</a></p>
</body>
</html>
