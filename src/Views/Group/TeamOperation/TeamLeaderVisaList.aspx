<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var l = Model.TeamLeaderModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>领队签证</title></head>
<body>
<h1>领队签证 <%: l.LeaderName %></h1>
<table id="visas">
<tr><th>成本编号</th><th>资源</th><th>供应商</th><th>应付</th><th></th></tr>
<% foreach (var v in Model.VtResourceCheckVisaList) { %>
<tr><td><%: v.ResourceCheckCode %></td><td><%: v.ResourcesName %></td><td><%: v.SupplierName %></td><td><%: v.TotalPayable %></td>
<td><form action="/TeamOperation/DeleteTeamLeaderVisa" method="post"><input type="hidden" name="VtResourceCheck.ResourceCheckCode" value="<%: v.ResourceCheckCode %>" />
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: l.TeamNum %>" /><input type="hidden" name="TeamLeaderModel.TeamLeaderCode" value="<%: l.TeamLeaderCode %>" /><input type="hidden" name="TeamLeaderModel.LeaderName" value="<%: l.LeaderName %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %>
</table>
<form action="/TeamOperation/AddTeamLeaderVisa" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: l.TeamNum %>" /><input type="hidden" name="TeamLeaderModel.TeamLeaderCode" value="<%: l.TeamLeaderCode %>" /><input type="hidden" name="TeamLeaderModel.LeaderName" value="<%: l.LeaderName %>" />
<p>签证资源编号 <input type="text" name="VtResourceCheck.ResourcesCode" /> <input type="submit" value="添加" /></p>
</form>
<p><a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(l.TeamNum) %>">返回团队</a></p>
</body>
</html>
