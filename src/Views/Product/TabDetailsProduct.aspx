<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品详细</title></head>
<body>
<h1>产品详细：<%= Html.Encode(Model.Info.InformationName) %></h1>
<% Html.RenderPartial("ProductTabs", Model); %>
<form action="<%= Url.Action("UpdateIshandle", "Product") %>" method="post"><input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" /><input type="submit" value="查看完成" /></form>
<p><a href="<%= Url.Action("ProductManagement", "ProductManagement") %>">产品管理</a></p>
</body>
</html>
