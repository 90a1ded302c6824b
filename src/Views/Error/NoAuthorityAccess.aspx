<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>无权访问</title></head>
<body><p>您没有访问该功能的权限。</p></body>
</html>
