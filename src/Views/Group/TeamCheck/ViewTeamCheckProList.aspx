<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>单团核算审核</title></head>
<body>
<h1>单团核算审核</h1>
<% ViewData["ListAction"] = "SerachTeamCheckPage"; ViewData["OpenAction"] = "CheckModifyTeamCheck"; Html.RenderPartial("/Views/Group/TeamCheck/CheckList.ascx", Model); %>
</body></html>
