<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>线路行程</title></head>
<body>
<h1>线路行程</h1>
<p id="error">该线路不存在或未上线。</p>
</body>
</html>
