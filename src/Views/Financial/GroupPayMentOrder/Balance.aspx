<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.FinancialQModel.ResourceBalanceQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>订单付款</title></head>
<body>
<h1>订单付款</h1>
<% var m = Model.ResourceBalanceModel; %>
<form action="<%= Url.Action("InitPage", "GroupPayMentOrder") %>" method="post">
请款单号 <input type="text" name="ResourceBalanceModel.ResourceDrawCode" value="<%= Html.Encode(m.ResourceDrawCode) %>" />
供应商 <input type="text" name="ResourceBalanceModel.SupplierName" value="<%= Html.Encode(m.SupplierName) %>" />
团号 <input type="text" name="ResourceBalanceModel.TeamNum" value="<%= Html.Encode(m.TeamNum) %>" />
付款状态 <select name="ResourceBalanceModel.DrawState"><option value="-1">全部</option><% foreach (var i in (List<SelectListItem>)ViewData["DrawState"]) { %><option value="<%= i.Value %>"<%= i.Value == m.DrawState.ToString() ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="hidden" name="PagedSetting.PagedIndex" value="1" /><input type="hidden" name="PagedSetting.PagedSize" value="10" />
<input type="submit" value="查询" />
</form>
<div id="balanceList"><% Html.RenderPartial("/Views/Financial/GroupPayMentOrder/BalanceList.ascx", Model); %></div>
</body></html>
