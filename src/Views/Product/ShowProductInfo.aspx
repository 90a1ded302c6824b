<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品信息</title></head>
<body>
<h1>产品信息：<%= Html.Encode(Model.InformationName) %></h1>
<% Html.RenderPartial("ProductInfo", Model); %>
</body>
</html>
