<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>收款单</title></head>
<body><p id="error">收款单操作失败。</p><p><a href="<%= Url.Action("SearchPayIn") %>">收款单列表</a></p></body>
</html>
