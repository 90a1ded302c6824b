<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分词词库</title></head>
<body>
<h1>分词词库</h1>
<form action="<%= Url.Action("GetWordForPage", "Term") %>" method="post"><p>查询词库：词 <input type="text" name="Word" /> 类型 <input type="text" name="WordCategory" /> 页码 <input type="text" name="PagedSetting.PagedIndex" value="1" /> 每页 <input type="text" name="PagedSetting.PagedSize" value="10" /> <input type="submit" value="查询" /></p></form>
<form action="<%= Url.Action("GetWordCategory", "Term") %>" method="post"><p><input type="submit" value="分词类型列表" /></p></form>
<form action="<%= Url.Action("DeleteWord", "Term") %>" method="post"><p>删除词：编号 <input type="text" name="WordId" /> <input type="submit" value="删除" /></p></form>
</body>
</html>
