<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<Vacation.Controllers.Financial.GroupPayMentSupplyModel>" %>
<% var list = Model.VtResourceCheckModelList; %>
<table id="checks" border="1">
<tr><th>团号</th><th>资源</th><th>资源类型</th><th>供应商</th><th>成人</th><th>儿童</th><th>结算总额</th><th>币种</th><th>请款状态</th></tr>
<% foreach (var r in list) { %>
<tr>
<td><%= Html.Encode(r.TeamNum) %></td>
<td><%= Html.Encode(r.ResourcesName) %></td>
<td><%= r.ResourcesTypeValue == null ? "" : Html.Encode(r.ResourcesTypeValue.Value) %></td>
<td><%= Html.Encode(r.SupplierName) %></td>
<td><%= r.AdultManNum %></td>
<td><%= r.ChildNum %></td>
<td><%= (r.TotalPrice ?? 0).ToString("0.00") %></td>
<td><%= r.CurrencyValue == null ? "" : Html.Encode(r.CurrencyValue.Value) %></td>
<td><%= r.IsGetMoneyValue == null ? "" : Html.Encode(r.IsGetMoneyValue.Value) %></td>
</tr>
<% } %>
</table>
<% if (Model.CrmSupplierModel != null && Model.VtResourceCheckModelNoPageList != null) { %>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("CheckList", "GroupPayMentSupply") %>?CrmSupplierModel.SupplierName=<%= Url.Encode(Model.CrmSupplierModel.SupplierName) %>&amp;CrmSupplierModel.IsAvlid=<%= Model.CrmSupplierModel.IsAvlid %>&amp;CommContractModel.SettledType=<%= Model.CommContractModel.SettledType %>&amp;VtResourceCheckModel.TeamNum=<%= Url.Encode(Model.VtResourceCheckModel.TeamNum) %>&amp;VtResourceCheckModel.IsGetMoney=<%= Model.VtResourceCheckModel.IsGetMoney %>&amp;pageIndex=<%= i %>&amp;pageSize=10"><%= i %></a>
<% } %></p>
<p id="total">本次请款总额：<%= (Model.TotalPay ?? 0).ToString("0.00") %> <%= Html.Encode(Model.CurrencyName) %>　成人 <%= Model.AdultsNumber %>　儿童 <%= Model.ChildrenNumber %></p>
<form action="<%= Url.Action("PayTotal", "GroupPayMentSupply") %>" method="post">
<input type="hidden" name="CrmSupplierModel.SupplierName" value="<%= Html.Encode(Model.CrmSupplierModel.SupplierName) %>" />
<input type="hidden" name="CrmSupplierModel.IsAvlid" value="<%= Model.CrmSupplierModel.IsAvlid %>" />
<input type="hidden" name="CommContractModel.SettledType" value="<%= Model.CommContractModel.SettledType %>" />
<input type="hidden" name="VtResourceCheckModel.TeamNum" value="<%= Html.Encode(Model.VtResourceCheckModel.TeamNum) %>" />
<input type="hidden" name="VtResourceCheckModel.IsGetMoney" value="<%= Model.VtResourceCheckModel.IsGetMoney %>" />
结算方式 <select name="JieSuanType"><% foreach (var i in (List<SelectListItem>)ViewData["JieSuanType"]) { %><option value="<%= i.Value %>"><%= Html.Encode(i.Text) %></option><% } %></select>
汇率 <input type="text" name="ExchangeRate" value="1" />
<input type="submit" value="全部请款" />
</form>
<% } %>
