<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加供应商资源</title></head>
<body>
<h1>添加资源：<%= Html.Encode(Model.SupplierName) %></h1>
<% using (Html.BeginForm("AddSupplierRelationResources", "Resource", FormMethod.Post)) { %>
<input type="hidden" name="HotResources.Supplier" value="<%= Html.Encode(Model.HotResources.Supplier) %>" />
<% Html.RenderPartial("~/Views/Resource/ResourceFields.ascx", new BELTETRA.NewModels.Model.Vacation.HotResourcesModel { IsFixed = 2, Exchange_rate = 1 }); %>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("SupplierInfo", "CrmSupplier", new { code = Model.HotResources.Supplier, detailTab = "3" }) %>">返回供应商</a></p>
<% } %>
</body>
</html>
