<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>标签分类</title></head>
<body>
<h1>标签分类</h1>
<form action="<%= Url.Action("GetTaxonomyForPage", "Term") %>" method="post"><p>查询分类：名称 <input type="text" name="TaxonomyName" /> 对象 <input type="text" name="ParentObj" value="0" /> 页码 <input type="text" name="PagedSetting.PagedIndex" value="1" /> 每页 <input type="text" name="PagedSetting.PagedSize" value="10" /> <input type="submit" value="查询" /></p></form>
<form action="<%= Url.Action("GetTaxonomyDetail", "Term") %>" method="post"><p>对象的分类：对象 <input type="text" name="ParentObj" /> <input type="submit" value="查看" /></p></form>
<form action="<%= Url.Action("AddTaxonomy", "Term") %>" method="post"><p>新增分类：代码 <input type="text" name="Taxonomy" /> 名称 <input type="text" name="TaxonomyName" /> 说明 <input type="text" name="Description" /> 对象 <input type="text" name="ParentObj" /> 上级分类 <input type="text" name="ParentId" value="0" /> <input type="submit" value="新增" /></p></form>
<form action="<%= Url.Action("EditTaxonomy", "Term") %>" method="post"><p>编辑分类：编号 <input type="text" name="TaxonomyId" /> 名称 <input type="text" name="TaxonomyName" /> 说明 <input type="text" name="Description" /> <input type="submit" value="保存" /></p></form>
<form action="<%= Url.Action("DeleteTaxonomy", "Term") %>" method="post"><p>删除分类：编号 <input type="text" name="TaxonomyId" /> <input type="submit" value="删除" /></p></form>
<form action="<%= Url.Action("SetTaxonomyParent", "Term") %>" method="post"><p>设置上级：分类编号（逗号分隔） <input type="text" name="idList" /> 上级分类 <input type="text" name="parentId" /> <input type="submit" value="设置" /></p></form>
<form action="<%= Url.Action("GetTaxonomyTermForPage", "Term") %>" method="post"><p>分类下的标签：分类编号 <input type="text" name="TaxonomyId" /> 名称 <input type="text" name="TermName" /> 页码 <input type="text" name="PagedSetting.PagedIndex" value="1" /> <input type="submit" value="查询" /></p></form>
<form action="<%= Url.Action("TaxonomyTermEdit", "Term") %>" method="get"><p>编辑分类下的标签：分类编号 <input type="text" name="TaxonomyId" /> 标签编号 <input type="text" name="TermId" /> 名称 <input type="text" name="TermName" /> <input type="submit" value="编辑" /></p></form>
</body>
</html>
