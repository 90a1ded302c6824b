<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>申请请款</title></head>
<body>
<h1>申请请款</h1>
<% ViewData["PayAction"] = "AddResourceBalanceIsfix"; Html.RenderPartial("/Views/Group/TeamCheck/PayoutForm.ascx", Model); %>
</body></html>
