<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>单团核算（OP）</title></head>
<body>
<h1>单团核算（OP）</h1>
<% Html.RenderPartial("/Views/Group/TeamCheck/CheckHead.ascx", Model); %>
</body></html>
