<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var team = Model.TeamGroupModel; var leave = team.LeaveDate == null ? "" : team.LeaveDate.Value.ToString("yyyy-MM-dd"); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团队操作</title></head>
<body>
<h1>团队操作 <%: team.TramNum %></h1>
<table id="team">
<tr><th>团号</th><td id="tramNum"><%: team.TramNum %></td><th>团名</th><td><%: team.TramName %></td></tr>
<tr><th>线路</th><td><%: team.ProductCode %> <%: team.ProductName %></td><th>出团日期</th><td><%: leave %></td></tr>
<tr><th>线路类别</th><td><%: team.RouteTypeValue == null ? "" : team.RouteTypeValue.Value %></td><th>订单数</th><td id="orderCount"><%: team.OrderCount %></td></tr>
<tr><th>人数</th><td id="peopleCount"><%: team.PeopleCount %></td><th>领队人数</th><td id="leaderCount"><%: team.Leader %></td></tr>
</table>
<h2>订单</h2>
<% Html.RenderPartial("/Views/Group/TeamOperation/OrderRows.ascx", Model); %>
<h2>领队</h2>
<% Html.RenderPartial("/Views/Group/TeamOperation/LeaderRows.ascx", Model); %>
<form action="/TeamOperation/AddTeamLeader" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: team.TramNum %>" />
<p>添加领队：姓名 <input type="text" name="TeamLeaderModel.LeaderName" /> 领队编号 <input type="text" name="TeamLeaderModel.LeaderNum" />
性别 <select name="TeamLeaderModel.Sex"><option value="0">男</option><option value="1">女</option></select>
证件类型 <select name="TeamLeaderModel.LeaderPapersType"><% foreach (var item in (List<SelectListItem>)ViewData["LeaderPapersTypeList"]) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
证件号 <input type="text" name="TeamLeaderModel.PapersNum" /> 电话 <input type="text" name="TeamLeaderModel.Phone" />
<input type="submit" value="添加" /></p>
</form>
<p><a href="/TeamOperation/QueryLeader?teamCode=<%: Url.Encode(team.TramNum) %>">从领队资源中选择</a></p>
<h2>旅客</h2>
<table id="travellers">
<tr><th>订单号</th><th>姓名</th><th>拼音</th><th>性别</th><th>证件类型</th><th>证件号</th><th>电话</th></tr>
<% foreach (var t in Model.TravellerList) { %>
<tr><td><%: t.OrdersCode %></td><td><%: t.TravellerName %></td><td><%: t.Xing %> <%: t.Ming %></td><td><%: t.SexName == null ? "" : t.SexName.Value %></td><td><%: t.CardTypeName == null ? "" : t.CardTypeName.Value %></td><td><%: t.CardNum %></td><td><%: t.Mobile %></td></tr>
<% } %>
</table>
<h2>导游排团单</h2>
<p><a href="/GuideTours/GetGuideTours?teamCode=<%: Url.Encode(team.TramNum) %>&amp;productCode=<%: Url.Encode(team.ProductCode) %>">查看、修改排团单</a>
<a href="/GuideTours/<%: team.TramNum %>.html">排团单页</a>
<a href="/GuideTours/Itinerary?ProductCode=<%: Url.Encode(team.ProductCode) %>&amp;isOut=false">线路行程</a></p>
<h2>名单</h2>
<p><a href="/TeamOperation/ToGangAo?teamCode=<%: Url.Encode(team.TramNum) %>">港澳名单</a>
<a href="/TeamOperation/ToChuJing?teamCode=<%: Url.Encode(team.TramNum) %>">出境名单</a>
<a href="/TeamOperation/PrintGangAo?teamCode=<%: Url.Encode(team.TramNum) %>">打印港澳名单</a>
<a href="/TeamOperation/PrintChuJing?teamCode=<%: Url.Encode(team.TramNum) %>">打印出境名单</a>
<a href="/TeamOperation/CreateExcel?teamCode=<%: Url.Encode(team.TramNum) %>&amp;visaType=<%: team.RouteType %>">Excel 名单</a>
<a href="/NameList/VirtualNameList?teamCode=<%: Url.Encode(team.TramNum) %>">虚拟名单</a>
<a href="/TeamOperation/VirtualTraveller">选择单户名单</a>
<a href="/TeamOperation/QueryTeamModelDetail?teamCode=<%: Url.Encode(team.TramNum) %>">团队详情</a></p>
</body>
</html>
