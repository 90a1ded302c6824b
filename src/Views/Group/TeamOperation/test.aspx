<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>单程劵</title></head>
<body>
<h1>单程劵</h1>
<p>请从团队操作页的订单上打印单程劵。</p>
</body>
</html>
