<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团队订单</title></head>
<body>
<h1>团队订单 <%: Model.TeamGroupModel.TramNum %></h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/OrderRows.ascx", Model); %>
</body>
</html>
