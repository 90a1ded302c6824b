<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>营销活动</title></head>
<body>
<h1>营销活动</h1>
<p><a href="<%= Url.Action("Add") %>">添加营销活动</a> <a href="<%= Url.Action("SearchSecKillTours") %>">秒杀名额</a></p>
<% Html.RenderAction("List"); %>
</body>
</html>
