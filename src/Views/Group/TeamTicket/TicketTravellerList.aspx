<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>机票名单</title></head>
<body>
<h1><%: Model.TeamGroupModel.TramNum %>（<%: Model.TeamGroupModel.ProductName %>）机票名单</h1>
<p>出团日期 <%: BELTETRA.Core.Tools.Convertor.ToDateFormat(Model.TeamGroupModel.LeaveDate) %></p>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketRows.ascx", Model); %>
</body>
</html>
