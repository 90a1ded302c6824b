<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>单笔缴款</title></head>
<body>
<h1>单笔缴款</h1>
<form action="/SinglePayment/SearchPayIn" method="get"><p>缴款单号 <input type="text" name="PayInCode" />
状态 <select name="PayInState"><option value="-1">全部</option><% foreach (var item in (List<SelectListItem>)ViewData["PayInStateType"]) { %><option value="<%= item.Value %>"><%= item.Text %></option><% } %></select>
<input type="submit" value="查询" /></p></form>
<% Html.RenderPartial("~/Views/Financial/SinglePayment/PayInList.ascx", Model); %>
</body>
</html>
