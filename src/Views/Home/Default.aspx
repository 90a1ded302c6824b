<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>度假系统</title></head>
<body>
<% Html.RenderAction("Header"); %>
<table width="100%"><tr>
<td valign="top" width="200"><% Html.RenderAction("Left"); %></td>
<td valign="top"><iframe name="main" src="<%= Url.Action("Main") %>" width="100%" height="600" frameborder="0"></iframe></td>
</tr></table>
<% Html.RenderAction("Footer"); %>
</body>
</html>
