<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var l = Model.TeamLeaderModel; var p = Model.TravellerPassport; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改团领队</title></head>
<body>
<h1>修改团领队 <%: l.LeaderName %></h1>
<form action="/TeamOperation/UpdateTeamLeader" method="post">
<input type="hidden" name="TeamLeaderModel.TeamLeaderCode" value="<%: l.TeamLeaderCode %>" />
<input type="hidden" name="TeamLeaderModel.TeamNum" value="<%: l.TeamNum %>" />
<p>姓名 <input type="text" name="TeamLeaderModel.LeaderName" value="<%: l.LeaderName %>" /> 姓（拼音）<input type="text" name="TeamLeaderModel.Xing" value="<%: l.Xing %>" /> 名（拼音）<input type="text" name="TeamLeaderModel.Ming" value="<%: l.Ming %>" /></p>
<p>性别 <select name="TeamLeaderModel.Sex"><option value="0"<%= l.Sex == 0 ? " selected" : "" %>>男</option><option value="1"<%= l.Sex == 1 ? " selected" : "" %>>女</option></select>
出生日期 <input type="text" name="TeamLeaderModel.Birthday" value="<%: l.Birthday == null ? "" : l.Birthday.Value.ToString("yyyy-MM-dd") %>" /> 出生地 <input type="text" name="TeamLeaderModel.Birthplace" value="<%: l.Birthplace %>" /> 电话 <input type="text" name="TeamLeaderModel.Phone" value="<%: l.Phone %>" /></p>
<p>证件类型 <select name="TeamLeaderModel.LeaderPapersType"><% foreach (var item in (List<SelectListItem>)ViewData["LeaderPapersTypeList"]) { %><option value="<%: item.Value %>"<%= item.Value == p.LeaderPapersType.ToString() ? " selected" : "" %>><%: item.Text %></option><% } %></select>
证件号 <input type="text" name="TeamLeaderModel.PapersNum" value="<%: p.PapersNum %>" /> 签发地 <input type="text" name="TeamLeaderModel.IssueAt" value="<%: p.IssueAt %>" /> 签发日期 <input type="text" name="TeamLeaderModel.IssueDate" value="<%: p.IssueDate == null ? "" : p.IssueDate.Value.ToString("yyyy-MM-dd") %>" /></p>
<p><input type="submit" value="保存" /> <a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(l.TeamNum) %>">返回团队</a></p>
</form>
</body>
</html>
