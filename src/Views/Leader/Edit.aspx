<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.LeaderQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改领队</title></head>
<body>
<% var l = Model.HotLeader; %>
<h1>修改领队：<%= Html.Encode(l.LeaderCode) %></h1>
<% using (Html.BeginForm("SaveLeader", "Leader", FormMethod.Post)) { %>
<input type="hidden" name="HotLeader.LeaderCode" value="<%= Html.Encode(l.LeaderCode) %>" />
<% Html.RenderPartial("~/Views/Leader/LeaderFields.ascx", l); %>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("RefreshSearch", "Leader") %>">返回列表</a></p>
<% } %>
</body>
</html>
