<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>应收款报表</title></head>
<body>
<h1>应收款报表</h1>
<% var query = "GetMoneyStartDate=" + string.Format("{0:yyyy-MM-dd}", Model.GetMoneyStartDate) + "&GetMoneyEndDate=" + string.Format("{0:yyyy-MM-dd}", Model.GetMoneyEndDate) + "&ReceivablesType=" + Model.ReceivablesType; %>
<form action="/ReceivablesReport/SearchReceivablesReport" method="get"><p>到账日期 <input type="text" name="GetMoneyStartDate" value="<%= string.Format("{0:yyyy-MM-dd}", Model.GetMoneyStartDate) %>" /> 至 <input type="text" name="GetMoneyEndDate" value="<%= string.Format("{0:yyyy-MM-dd}", Model.GetMoneyEndDate) %>" />
收支方式 <select name="ReceivablesType"><% foreach (var item in (List<SelectListItem>)ViewData["ReceivablesTypeList"]) { %><option value="<%= item.Value %>"<%= item.Value == Model.ReceivablesType + "" ? " selected" : "" %>><%= item.Text %></option><% } %></select>
页 <input type="text" name="PagedSetting.PagedIndex" value="1" /> <input type="submit" value="查询" /></p></form>
<% Html.RenderPartial("~/Views/Financial/ReceivablesReport/ReceivablesReportList.ascx", Model); %>
<p><a href="/ReceivablesReport/ExportReceivablesDataToExcel?<%= Html.Encode(query) %>">导出</a></p>
</body>
</html>
