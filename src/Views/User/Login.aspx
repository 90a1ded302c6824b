<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>度假系统 - 登录</title></head>
<body>
<h1>度假系统登录</h1>
<% using (Html.BeginForm("Login", "User", FormMethod.Post)) { %>
<p><label>用户名 <%= Html.TextBox("Logincode") %></label> <%= Html.ValidationMessage("UserName") %></p>
<p><label>密码 <%= Html.Password("Password") %></label> <%= Html.ValidationMessage("Password") %></p>
<p><input type="submit" value="登录" /></p>
<% } %>
<p>版本 <%= ViewData["Ver"] %></p>
</body>
</html>
