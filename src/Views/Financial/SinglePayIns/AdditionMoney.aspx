<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>加款审核</title></head>
<body>
<h1>加款审核</h1>
<form action="/SinglePayIns/SearchAdditionMoney" method="get"><p>订单号 <input type="text" name="OrdersCode" />
状态 <select name="IsReceive"><% foreach (var item in (List<SelectListItem>)ViewData["IsReceiveList"]) { %><option value="<%= item.Value %>"<%= item.Value == Model.IsReceive.ToString() ? " selected" : "" %>><%= item.Text %></option><% } %></select>
<input type="submit" value="查询" /></p></form>
<% Html.RenderPartial("~/Views/Financial/SinglePayIns/AdditionMoneyList.ascx", Model); %>
</body>
</html>
