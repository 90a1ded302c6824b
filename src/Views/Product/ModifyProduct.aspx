<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改产品</title></head>
<body>
<h1>修改产品：<%= Html.Encode(Model.InformationName) %></h1>
<% Model.CurrentOperatorType = (int)BELTETRA.NewModels.Model.Vacation.EditActionType.Update;
   Html.RenderPartial("ProductForm", Model); %>
<p><a href="<%= Url.Action("PictureList", "Product", new { InofrmationNum = Model.InformationCode }) %>">图片列表</a>
<a href="<%= Url.Action("ShowTabModifyProduct", "Product", new { InformationCode = Model.InformationCode }) %>">产品维护</a></p>
</body>
</html>
