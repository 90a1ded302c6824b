<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>港澳名单</title></head>
<body onload="window.print()">
<h1>港澳名单</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/NameRows.ascx", Model); %>
</body>
</html>
