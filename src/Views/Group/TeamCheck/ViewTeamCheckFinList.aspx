<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>单团核算（财务）</title></head>
<body>
<h1>单团核算（财务）</h1>
<% ViewData["ListAction"] = "SerachTeamCheckByFinance"; ViewData["OpenAction"] = "ModifyTeamCheckByFinance"; Html.RenderPartial("/Views/Group/TeamCheck/CheckList.ascx", Model); %>
</body></html>
