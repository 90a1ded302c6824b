<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>对象标签：<%= Html.Encode(ViewData["code"]) %></title></head>
<body>
<h1>对象标签：<%= Html.Encode(ViewData["code"]) %></h1>
<% var code = Html.Encode(ViewData["code"]); %>
<form action="<%= Url.Action("GetObjectTermAll", "Term") %>" method="post"><p>已关联的标签：<input type="hidden" name="ObjectId" value="<%= code %>" /> 对象 <input type="text" name="ParentObj" value="0" /> <input type="submit" value="查看" /></p></form>
<form action="<%= Url.Action("GetTaxonomyDetail", "Term") %>" method="post"><p>可用分类：对象 <input type="text" name="ParentObj" /> <input type="submit" value="查看" /></p></form>
<form action="<%= Url.Action("GetTermList", "Term") %>" method="post"><p>未关联的标签：<input type="hidden" name="ObjectId" value="<%= code %>" /> 分类代码 <input type="text" name="Taxonomy" /> <input type="submit" value="查看" /></p></form>
<form action="<%= Url.Action("RelateTerm", "Term") %>" method="post"><p>关联标签：<input type="hidden" name="objectId" value="<%= code %>" /> 分类代码 <input type="text" name="taxonomy" /> 标签（逗号分隔） <input type="text" name="termList" /> <input type="submit" value="关联" /></p></form>
<form action="<%= Url.Action("DeleteTerm", "Term") %>" method="post"><p>解除标签：<input type="hidden" name="objectId" value="<%= code %>" /> 对象 <input type="text" name="ParentObj" /> 标签编号（逗号分隔） <input type="text" name="idList" /> <input type="submit" value="解除" /></p></form>
<form action="<%= Url.Action("AddTermTask", "Term") %>" method="post"><p>分词任务：<input type="hidden" name="ObjectId" value="<%= code %>" /> 对象 <input type="text" name="ObjTagId" /> <input type="submit" value="添加" /></p></form>
<form action="<%= Url.Action("IsTermTaskFinish", "Term") %>" method="post"><p>任务是否完成：任务标识 <input type="text" name="TaskTag" /> <input type="submit" value="查看" /></p></form>
</body>
</html>
