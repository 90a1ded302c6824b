<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Vacation.Controllers.Financial.GroupPayMentPrintModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>付款单打印</title></head>
<body>
<h1>付款单打印</h1>
<% var m = Model.BalanceModel ?? new BELTETRA.NewModels.Model.Vacation.VtResourceBalanceModel { PayType = -1 };
   var xml = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")); %>
<form action="<%= Url.Action("BalanceListGroup", "GroupPayMentPrint") %>" method="post">
供应商 <input type="text" name="BalanceModel.SupplierName" value="<%= Html.Encode(m.SupplierName) %>" />
付款方式 <select name="BalanceModel.PayType"><option value="-1">全部</option><% foreach (var d in xml.GetDictionaryList("SettledType")) { %><option value="<%= d.Key %>"<%= d.Key == m.PayType.ToString() ? " selected" : "" %>><%= Html.Encode(d.Value) %></option><% } %></select>
付款状态 <select name="BalanceModel.DrawState"><option value="-1">全部</option><% foreach (var d in xml.GetDictionaryList("BillableState")) { %><option value="<%= d.Key %>"<%= d.Key == m.DrawState.ToString() ? " selected" : "" %>><%= Html.Encode(d.Value) %></option><% } %></select>
<input type="hidden" name="pageIndex" value="1" /><input type="hidden" name="pageSize" value="10" />
<input type="submit" value="查询" />
</form>
<form action="<%= Url.Action("Print", "GroupPayMentPrint") %>" method="get">请款单号 <input type="text" name="ResourceDrawCode" /><input type="submit" value="打印付款单" /></form>
<div id="printList"><% Html.RenderPartial("/Views/Financial/GroupPayMentPrint/BalancePrintList.ascx", Model); %></div>
</body></html>
