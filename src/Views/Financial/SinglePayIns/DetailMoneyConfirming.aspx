<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>收款审核</title></head>
<body>
<h1>收款审核 <%= Model.PayInCode %></h1>
<% Html.RenderPartial("~/Views/Financial/SinglePayIns/DetailMoneyConfirmingList.ascx", Model); %>
<p><a href="/SinglePayIns/ExportPayInExcel?PayInCode=<%= Model.PayInCode %>">导出</a> <a href="/SinglePayIns/SearchSinglePayIn">返回</a></p>
</body>
</html>
