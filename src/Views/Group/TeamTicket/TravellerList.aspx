<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var team = Url.Encode(Model.TeamGroupModel.TramNum); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>机票名单</title></head>
<body>
<h1>机票名单 <%: Model.TeamGroupModel.TramNum %></h1>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketHead.ascx", Model); %>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketRows.ascx", Model, new ViewDataDictionary { { "Edit", true } }); %>
<% if (!string.IsNullOrEmpty(team)) { %>
<p><a href="/TeamTicket/PrintTravel?teamNum=<%= team %>">导出机票名单</a>
<a href="/TeamTicket/SerachTravel?code=<%= team %>&amp;isPrint=1">打印</a>
<a href="/TeamTicket/SerachTravel?code=<%= team %>&amp;istours=1">地接</a>
<a href="/TeamTicket/SerachResourceBalance?code=<%= team %>">机票请款</a>
<a href="/TeamTicket/ModifyTraveller?code=<%= team %>">出行人名单报表</a></p>
<form action="/TeamTicket/CreateExcel" method="get">
<input type="hidden" name="teamNum" value="<%: Model.TeamGroupModel.TramNum %>" />
<input type="hidden" name="visaType" value="<%: Session["IsChina"] %>" />
<p>航空公司名单：航班 <input type="text" name="hanban" /> 备注 <input type="text" name="remark" /> <input type="submit" value="生成 Excel" /></p>
</form>
<% } %>
</body>
</html>
