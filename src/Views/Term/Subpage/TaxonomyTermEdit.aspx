<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.CommTermModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>编辑分类下的标签</title></head>
<body>
<h1>编辑分类下的标签</h1>
<form action="<%= Url.Action("EditTerm", "Term") %>" method="post"><p><input type="hidden" name="TermId" value="<%= Model.TermId %>" />
分类编号 <%= Model.TaxonomyId %> 标签编号 <%= Model.TermId %> 名称 <input type="text" name="TermName" value="<%= Html.Encode(Model.TermName) %>" /> <input type="submit" value="保存" /></p></form>
<form action="<%= Url.Action("SetTermValid", "Term") %>" method="post"><p><input type="hidden" name="TermId" value="<%= Model.TermId %>" />
<select name="IsValid"><option value="1">有效</option><option value="0">无效</option></select> <input type="submit" value="设置有效性" /></p></form>
<p><a href="<%= Url.Action("TermTaxonomy", "Term") %>">返回标签分类</a></p>
</body>
</html>
