<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团队操作</title></head>
<body>
<h1>团队操作</h1>
<form action="/TeamOperation/QueryTeamModel" method="get"><p>团号 <input type="text" name="teamCode" /> <input type="submit" value="打开" /></p></form>
</body>
</html>
