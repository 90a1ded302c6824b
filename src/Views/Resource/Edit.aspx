<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改资源</title></head>
<body>
<% var r = Model.HotResources; %>
<h1>修改资源：<%= Html.Encode(r.ResourcesCode) %></h1>
<% using (Html.BeginForm("SaveResource", "Resource", FormMethod.Post)) { %>
<input type="hidden" name="HotResources.ResourcesCode" value="<%= Html.Encode(r.ResourcesCode) %>" />
<p>供应商编号 <input type="text" name="HotResources.Supplier" value="<%= Html.Encode(r.Supplier) %>" /> <%= Html.Encode(r.SupplierName) %></p>
<% Html.RenderPartial("~/Views/Resource/ResourceFields.ascx", r); %>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("RefreshSearch", "Resource") %>">返回列表</a></p>
<% } %>
</body>
</html>
