<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>收款单</title></head>
<body>
<h1>收款单</h1>
<p><a href="<%= Url.Action("SearchOrdersPayIn") %>">制作收款单</a></p>
<form action="<%= Url.Action("SearchPayIn") %>" method="get">
<p>编号 <input type="text" name="PayInCode" />
状态 <select name="PayInState"><option value="">全部</option>
<% foreach (var item in (List<SelectListItem>)ViewData["PayInStateType"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %>
</select>
页 <input type="text" name="PagedSetting.PagedIndex" value="1" size="3" />
<input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("~/Views/Financial/PayInBatch/PayInList.ascx", Model); %>
</body>
</html>
