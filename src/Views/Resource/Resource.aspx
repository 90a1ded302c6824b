<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源管理</title></head>
<body>
<h1>资源管理</h1>
<% var search = Model.HotResources ?? new BELTETRA.NewModels.Model.Vacation.HotResourcesModel(); %>
<% using (Html.BeginForm("SearchResources", "Resource", FormMethod.Post)) { %>
<p>资源名称 <input type="text" name="HotResources.ResourcesName" value="<%= Html.Encode(search.ResourcesName) %>" />
供应商编号 <input type="text" name="HotResources.Supplier" value="<%= Html.Encode(search.Supplier) %>" />
类型 <select name="HotResources.ResourcesType"><option value="0">全部</option>
<% foreach (var item in (List<SelectListItem>)ViewData["ResourcesType"]) { %><option value="<%= item.Value %>"<%= item.Value == search.ResourcesType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select>
固定资源 <select name="HotResources.IsFixed"><option value="0">全部</option><option value="1"<%= search.IsFixed == 1 ? " selected=\"selected\"" : "" %>>是</option><option value="2"<%= search.IsFixed == 2 ? " selected=\"selected\"" : "" %>>否</option></select>
<input type="submit" value="查询" /> <a href="<%= Url.Action("ModifyResource", "Resource") %>">添加资源</a></p>
<% } %>
<% Html.RenderPartial("~/Views/Resource/ResourceList.ascx", Model); %>
<h2>查询工具</h2>
<form action="<%= Url.Action("CheckResourcesName", "Resource") %>" method="get"><p>资源名称是否已存在 <input type="text" name="resName" /> <input type="submit" value="检查" /></p></form>
<form action="<%= Url.Action("AutoComplete", "Resource") %>" method="get"><p>供应商联想 <input type="text" name="q" /> <input type="submit" value="联想" /></p></form>
</body>
</html>
