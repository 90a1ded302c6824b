<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationOperateHistoryQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>操作记录</title></head>
<body>
<h1>操作记录：<%= Html.Encode(Model.InformationCode) %></h1>
<table id="history" border="1">
<tr><th>时间</th><th>操作</th></tr>
<% foreach (var item in Model.OperateHistoryModels) { %>
<tr><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= Html.Encode(item.Remarks) %></td></tr>
<% } %>
</table>
</body>
</html>
