<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>标签管理</title></head>
<body>
<h1>标签管理</h1>
<form action="<%= Url.Action("GetTermForPage", "Term") %>" method="post"><p>查询标签：名称 <input type="text" name="TermName" /> 页码 <input type="text" name="PagedSetting.PagedIndex" value="1" /> 每页 <input type="text" name="PagedSetting.PagedSize" value="10" /> <input type="submit" value="查询" /></p></form>
<form action="<%= Url.Action("TermEdit", "Term") %>" method="get"><p>编辑标签：编号 <input type="text" name="TermId" /> 名称 <input type="text" name="TermName" /> <input type="submit" value="编辑" /></p></form>
<form action="<%= Url.Action("SetTermValid", "Term") %>" method="post"><p>设置有效性：编号 <input type="text" name="TermId" /> <select name="IsValid"><option value="1">有效</option><option value="0">无效</option></select> <input type="submit" value="设置" /></p></form>
</body>
</html>
