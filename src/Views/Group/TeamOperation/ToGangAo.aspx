<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var data = (System.Collections.Hashtable)ViewData["DATA"]; var team = Model.TeamGroupModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>港澳名单</title></head>
<body>
<h1>港澳名单 <%: team.TramNum %></h1>
<p id="counts">共 <%: data["Count"] %> 人，男 <%: data["ManCount"] %> 人，女 <%: data["MenCount"] %> 人</p>
<% Html.RenderPartial("/Views/Group/TeamOperation/NameRows.ascx", Model); %>
<p><a href="/TeamOperation/PrintGangAo?teamCode=<%: Url.Encode(team.TramNum) %>">打印</a> <a href="/NameList/VirtualNameList?teamCode=<%: Url.Encode(team.TramNum) %>">虚拟名单</a> <a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(team.TramNum) %>">返回团队</a></p>
</body>
</html>
