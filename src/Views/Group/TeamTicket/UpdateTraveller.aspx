<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var t = Model.Traveller; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改名单</title></head>
<body>
<h1>修改<%: t.IsLeader == 1 ? "领队" : "出行人" %> <%: t.TravellerName %></h1>
<form action="/TeamTicket/UpdateTravel" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: t.TeamNum %>" />
<input type="hidden" name="Traveller.TravellerCode" value="<%: t.TravellerCode %>" />
<input type="hidden" name="Traveller.IsLeader" value="<%: t.IsLeader %>" />
<table>
<tr><th>姓名</th><td><input type="text" name="Traveller.TravellerName" value="<%: t.TravellerName %>" /></td><th>拼音</th><td><input type="text" name="Traveller.TravellerSpell" value="<%: t.TravellerSpell %>" /></td></tr>
<tr><th>性别</th><td><select name="Traveller.TravellerSex"><option value="0">男</option><option value="1"<%= t.TravellerSex == 1 ? " selected=\"selected\"" : "" %>>女</option></select></td>
<th>证件类型</th><td><select name="Traveller.CardType"><% foreach (var item in (List<SelectListItem>)ViewData["CardTypeList"]) { %><option value="<%: item.Value %>"<%= item.Value == t.CardType.ToString() ? " selected=\"selected\"" : "" %>><%: item.Text %></option><% } %></select></td></tr>
<tr><th>证件号</th><td><input type="text" name="Traveller.CardNum" value="<%: t.CardNum %>" /></td><th>有效期</th><td><input type="text" name="Traveller.Validity" value="<%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.Validity) %>" /></td></tr>
<tr><th>签发日期</th><td><input type="text" name="Traveller.IssueDate" value="<%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.IssueDate) %>" /></td><th>签发地</th><td><input type="text" name="Traveller.IssueAt" value="<%: t.IssueAt %>" /></td></tr>
<tr><th>出生日期</th><td><input type="text" name="Traveller.TravellerBirthday" value="<%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.TravellerBirthday) %>" /></td><th>出生地</th><td><input type="text" name="Traveller.Birthplace" value="<%: t.Birthplace %>" /></td></tr>
</table>
<p><input type="submit" value="保存" /></p>
</form>
</body>
</html>
