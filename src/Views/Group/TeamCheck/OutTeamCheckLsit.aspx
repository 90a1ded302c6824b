<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>外购单团核算</title></head>
<body>
<h1>外购单团核算</h1>
<% ViewData["ListAction"] = "SerachTeamCheckPageWai"; ViewData["OpenAction"] = "ModifyTeamCheckOut"; Html.RenderPartial("/Views/Group/TeamCheck/CheckList.ascx", Model); %>
</body></html>
