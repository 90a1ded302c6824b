<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.LeaderQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加领队</title></head>
<body>
<h1>添加领队</h1>
<% using (Html.BeginForm("AddLeader", "Leader", FormMethod.Post)) { %>
<% Html.RenderPartial("~/Views/Leader/LeaderFields.ascx", new BELTETRA.NewModels.Model.Vacation.HotLeaderModel { IsValid = 1 }); %>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("RefreshSearch", "Leader") %>">返回列表</a></p>
<% } %>
<form action="<%= Url.Action("CheckDataIsExists", "Leader") %>" method="get"><p>工号,身份证号是否已存在 <input type="text" name="value" placeholder="工号,身份证号" /> <input type="submit" value="检查" /></p></form>
</body>
</html>
