<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% var list = (List<BELTETRA.NewModels.Model.Vacation.VtTravellerModel>)Session["chkList"]; var teamCode = Request["teamCode"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>虚拟名单</title></head>
<body>
<h1>虚拟名单 <%: teamCode %></h1>
<table id="names">
<tr><th>订单号</th><th>姓名</th><th>拼音</th><th>证件号</th><th></th></tr>
<% foreach (var t in list) { %>
<tr><td><%: t.OrdersCode %></td><td><%: t.TravellerName %></td><td><%: t.TravellerSpell %></td><td><%: t.CardNum %></td><td><a href="/NameList/VirtualDelete?param=<%: Url.Encode(t.TravellerCode) %>&amp;teamCode=<%: Url.Encode(teamCode) %>">移出</a></td></tr>
<% } %>
</table>
<p id="count">名单 <%: list.Count %> 人</p>
<p><a href="/NameList/VirtualTravellerList">选择单户名单</a> <a href="/NameList/GetEnterTravellerList">录入名单</a>
<a href="/TeamOperation/PrintChuJing?teamCode=<%: Url.Encode(teamCode) %>">打印出境名单</a> <a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(teamCode) %>">返回团队</a></p>
</body>
</html>
