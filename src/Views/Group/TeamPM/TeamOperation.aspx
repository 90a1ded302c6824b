<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团处理</title></head>
<body>
<% var t = Model.TeamGroupModel; var code = Url.Encode(t.TramNum); %>
<h1>团处理 <%: t.TramNum %></h1>
<table id="team">
<tr><th>团名</th><td><%: t.TramName %></td><th>产品</th><td><%: t.ProductCode %> <%: t.ProductName %></td></tr>
<tr><th>出团日期</th><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(t.LeaveDate) %></td><th>行程天数</th><td><%: t.TravelDays %></td></tr>
<tr><th>订单数</th><td><%: t.OrderCount %></td><th>人数</th><td><%: t.PeopleCount %></td></tr>
<tr><th>是否成团</th><td id="tramState"><%: t.TramStateValue == null ? "" : t.TramStateValue.Value %></td><th>外拼说明</th><td><%: t.Remark %></td></tr>
</table>
<form method="post" action="/TeamPM/SaveTeamIsLock"><input type="hidden" name="teamCode" value="<%: t.TramNum %>" /><input type="hidden" name="teamState" value="1" /><button type="submit">成团</button></form>
<form method="post" action="/TeamPM/SaveTeamIsLock"><input type="hidden" name="teamCode" value="<%: t.TramNum %>" /><input type="hidden" name="teamState" value="3" /><button type="submit">不成团</button></form>
<form method="post" action="/TeamPM/SaveLoading"><input type="hidden" name="teamCode" value="<%: t.TramNum %>" />外拼说明 <input name="remark" /><button type="submit">外拼</button></form>
<p><a href="/TeamPM/ModifyAddTeamSub?code=<%: code %>">团成本</a> <a href="/TeamPM/SeachTeamResource?code=<%: code %>">附加成本</a> <a href="/TeamSearch/QueryTeamHispory?code=<%: code %>">操作历史</a></p>
<% Html.RenderPartial("/Views/Group/TeamPM/OrderLsit.ascx", Model); %>
</body>
</html>
