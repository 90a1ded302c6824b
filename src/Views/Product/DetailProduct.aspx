<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>查看产品</title></head>
<body>
<h1>查看产品：<%= Html.Encode(Model.InformationName) %></h1>
<% Html.RenderPartial("ProductInfo", Model); %>
<p><a href="<%= Url.Action("ShowTabDetailProduct", "Product", new { InformationCode = Model.InformationCode }) %>">产品详细</a></p>
</body>
</html>
