<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotMergeProductQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>打包产品</title></head>
<body>
<h1>打包产品</h1>
<% var citys = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("Departcity"); %>
<form action="<%= Url.Action("SearchMergeProduct", "MergeProduct") %>" method="get">
<p>名称 <input type="text" name="HotMergeProduct.MergeProName" />
出发城市 <select name="HotMergeProduct.Departcity"><option value="">全部</option>
<% foreach (var item in citys) { %><option value="<%= item.Key %>"><%= Html.Encode(item.Value) %></option><% } %>
</select>
状态 <select name="HotMergeProduct.IsValid"><option value="3">全部</option><option value="1">有效</option><option value="0">无效</option></select>
<input type="submit" value="查询" /> <a href="<%= Url.Action("AddMergeProduct") %>">添加打包产品</a></p>
</form>
<% Html.RenderPartial("~/Views/MergeProduct/MergeProductList.ascx", Model); %>
</body>
</html>
