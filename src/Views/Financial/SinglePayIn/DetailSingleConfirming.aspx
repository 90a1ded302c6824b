<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>确认单据</title></head>
<body>
<h1>确认单据 <%= Model.PayInCode %></h1>
<% Html.RenderPartial("~/Views/Financial/SinglePayIn/DetailSingleConfirmingList.ascx", Model); %>
<p><a href="/SinglePayIn/ExportPayInExcel?PayInCode=<%= Model.PayInCode %>">导出</a> <a href="/SinglePayIn/SearchSinglePayIn">返回</a></p>
</body>
</html>
