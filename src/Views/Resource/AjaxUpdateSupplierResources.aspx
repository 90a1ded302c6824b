<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改供应商资源</title></head>
<body>
<% var r = Model.HotResources; %>
<h1>修改资源：<%= Html.Encode(Model.SupplierName) %> <%= Html.Encode(r.ResourcesCode) %></h1>
<% using (Html.BeginForm("SaveSupplierRelationResources", "Resource", FormMethod.Post)) { %>
<input type="hidden" name="HotResources.ResourcesCode" value="<%= Html.Encode(r.ResourcesCode) %>" />
<input type="hidden" name="HotResources.Supplier" value="<%= Html.Encode(r.Supplier) %>" />
<% Html.RenderPartial("~/Views/Resource/ResourceFields.ascx", r); %>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SupplierInfo", "CrmSupplier", new { code = r.Supplier, detailTab = "3" }) %>">返回供应商</a></p>
<% } %>
<form action="<%= Url.Action("EditSupplierResourcesState", "Resource", new { id = r.ResourcesId, isAvlid = r.IsValid == 3 ? 2 : 3 }) %>" method="post"><p>状态：<%= r.IsValid == 3 ? "禁用" : "启用" %> <input type="submit" value="<%= r.IsValid == 3 ? "启用" : "禁用" %>" /></p></form>
</body>
</html>
