<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>出行人名单报表</title></head>
<body>
<h1><%: Model.TeamGroupModel.TramNum %>（<%: Model.TeamGroupModel.ProductName %>）出行人名单</h1>
<% Html.RenderPartial("/Views/Group/TeamTicket/RollRows.ascx", Model); %>
</body>
</html>
