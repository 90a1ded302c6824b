<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品维护</title></head>
<body>
<h1>产品维护：<%= Html.Encode(Model.Info.InformationName) %></h1>
<% Html.RenderPartial("ProductTabs", Model); %>
<p><a href="<%= Url.Action("ModifyProduct", "Product", new { InformationCode = Model.InformationCode }) %>">修改基本信息</a>
<a href="<%= Url.Action("UpdateWarningEmail", "Product", new { InformationCode = Model.InformationCode }) %>">提醒人员</a>
<a href="<%= Url.Action("ProductManagement", "ProductManagement") %>">产品管理</a></p>
</body>
</html>
