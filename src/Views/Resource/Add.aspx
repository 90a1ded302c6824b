<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加资源</title></head>
<body>
<h1>添加资源</h1>
<% using (Html.BeginForm("AddResource", "Resource", FormMethod.Post)) { %>
<p>供应商编号 <input type="text" name="HotResources.Supplier" /></p>
<% Html.RenderPartial("~/Views/Resource/ResourceFields.ascx", new BELTETRA.NewModels.Model.Vacation.HotResourcesModel { IsFixed = 2, Exchange_rate = 1 }); %>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("RefreshSearch", "Resource") %>">返回列表</a></p>
<% } %>
<form action="<%= Url.Action("CheckResourcesName", "Resource") %>" method="get"><p>资源名称是否已存在 <input type="text" name="resName" /> <input type="submit" value="检查" /></p></form>
<form action="<%= Url.Action("AutoComplete", "Resource") %>" method="get"><p>供应商联想 <input type="text" name="q" /> <input type="submit" value="联想" /></p></form>
</body>
</html>
