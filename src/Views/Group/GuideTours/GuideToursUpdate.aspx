<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var g = Model.GuideToursModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>导游排团单</title></head>
<body>
<h1>导游排团单 <%: g.TeamCode %></h1>
<form action="/GuideTours/UpdateGuideTours" method="post">
<input type="hidden" name="GuideToursModel.TeamCode" value="<%: g.TeamCode %>" /><input type="hidden" name="GuideToursModel.ProductCode" value="<%: g.ProductCode %>" />
<p><textarea name="GuideToursModel.GuideTours" rows="30" cols="120"><%: g.GuideTours %></textarea></p>
<p><input type="submit" value="保存" /></p>
</form>
<p><a href="/GuideTours/<%: g.TeamCode %>.html">排团单页</a> <a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(g.TeamCode) %>">返回团队</a></p>
<h2>预览</h2>
<div id="preview"><%= g.GuideTours %></div>
</body>
</html>
