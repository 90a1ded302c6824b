<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团操作历史</title></head>
<body>
<h1>团操作历史 <%: Request["code"] %></h1>
<% Html.RenderPartial("/Views/Group/TeamSearch/TeamOperateHistory.ascx", Model); %>
</body>
</html>
