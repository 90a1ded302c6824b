<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>机票名单</title></head>
<body>
<h1>机票名单 <%: Model.TeamGroupModel.TramNum %></h1>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketHead.ascx", Model); %>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketRows.ascx", Model, new ViewDataDictionary { { "Edit", true } }); %>
</body>
</html>
