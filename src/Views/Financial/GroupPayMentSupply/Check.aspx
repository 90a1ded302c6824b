<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Vacation.Controllers.Financial.GroupPayMentSupplyModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>团款请款</title></head>
<body>
<h1>团款请款</h1>
<p>计调：<%= Html.Encode(Model.ProductManagerName) %></p>
<form action="<%= Url.Action("CheckList", "GroupPayMentSupply") %>" method="post">
供应商 <input type="text" name="CrmSupplierModel.SupplierName" value="<%= Html.Encode(Model.CrmSupplierModel.SupplierName) %>" />
<input type="hidden" name="CrmSupplierModel.IsAvlid" value="<%= Model.CrmSupplierModel.IsAvlid %>" />
结算方式 <select name="CommContractModel.SettledType"><option value="0">全部</option>
<% foreach (var d in new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("SettledType")) { %><option value="<%= d.Key %>"<%= d.Key == Model.CommContractModel.SettledType.ToString() ? " selected" : "" %>><%= Html.Encode(d.Value) %></option><% } %></select>
团号 <input type="text" name="VtResourceCheckModel.TeamNum" value="<%= Html.Encode(Model.VtResourceCheckModel.TeamNum) %>" />
请款状态 <select name="VtResourceCheckModel.IsGetMoney"><% foreach (var i in (List<SelectListItem>)ViewData["IsGetMoney"]) { %><option value="<%= i.Value %>"<%= i.Value == Model.VtResourceCheckModel.IsGetMoney.ToString() ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="hidden" name="pageIndex" value="1" /><input type="hidden" name="pageSize" value="10" />
<input type="submit" value="查询" />
</form>
<div id="checkList"><% Html.RenderPartial("/Views/Financial/GroupPayMentSupply/CheckList.ascx", Model); %></div>
</body></html>
