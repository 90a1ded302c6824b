<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改密码</title></head>
<body>
<% if ((ViewData["ResultStr"] as string) == "Y") { %>
<p>密码修改成功，下次登录请使用新密码。</p>
<% } else { %>
<p>密码修改失败。</p>
<% } %>
<p><a href="<%= Url.Action("ModifyPassword") %>">返回</a></p>
</body>
</html>
