<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.CommTermModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>编辑标签</title></head>
<body>
<h1>编辑标签</h1>
<form action="<%= Url.Action("EditTerm", "Term") %>" method="post"><p><input type="hidden" name="TermId" value="<%= Model.TermId %>" />
标签编号 <%= Model.TermId %> 名称 <input type="text" name="TermName" value="<%= Html.Encode(Model.TermName) %>" /> <input type="submit" value="保存" /></p></form>
<p><a href="<%= Url.Action("TermManage", "Term") %>">返回标签管理</a></p>
</body>
</html>
