<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品管理</title></head>
<body>
<h1>产品管理</h1>
<p><a href="<%= Url.Action("AddProduct", "Product") %>">新增产品</a>
<a href="<%= Url.Action("SearchPendingProduct") %>">待审查产品</a>
<a href="<%= Url.Action("SearchProductManagement") %>">名下产品</a>
<a href="<%= Url.Action("SearchHandledProduct") %>">已处理产品</a></p>
<% Html.RenderPartial("SearchProductList", Model); %>
</body>
</html>
