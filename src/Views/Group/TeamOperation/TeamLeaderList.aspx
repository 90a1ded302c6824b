<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团领队</title></head>
<body>
<h1>团领队</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/LeaderRows.ascx", Model); %>
<% if (Model.TeamLeaderList.Count > 0) { %><p><a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(Model.TeamLeaderList[0].TeamNum) %>">返回团队</a></p><% } %>
</body>
</html>
