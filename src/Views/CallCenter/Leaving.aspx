<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>离席报备</title></head>
<body>
<h1>离席报备</h1>
<form action="<%= Url.Action("LeavingReport") %>" method="post">
<p>离席事由 <%= Html.DropDownList("report", (List<SelectListItem>)ViewData["LeavingReportList"]) %> <input type="submit" value="报备" /></p>
</form>
<p><a href="<%= Url.Action("ModifyLeaving") %>">离席查询</a></p>
</body>
</html>
