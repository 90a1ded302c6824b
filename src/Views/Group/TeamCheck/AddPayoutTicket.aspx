<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>机票请款</title></head>
<body>
<h1>机票请款</h1>
<% ViewData["PayAction"] = "AddResourceTicketBalance"; Html.RenderPartial("/Views/Group/TeamCheck/PayoutForm.ascx", Model); %>
</body></html>
