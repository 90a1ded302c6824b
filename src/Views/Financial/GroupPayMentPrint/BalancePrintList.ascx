<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<Vacation.Controllers.Financial.GroupPayMentPrintModel>" %>
<% var list = Model.BalanceList; var m = Model.BalanceModel ?? new BELTETRA.NewModels.Model.Vacation.VtResourceBalanceModel { PayType = -1 };
   var xml = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")); %>
<table id="groups" border="1">
<tr><th>供应商</th><th>资源</th><th>结算方式</th><th>请款人</th><th>请款单数</th><th>金额合计</th><th>操作</th></tr>
<% foreach (var b in list) { var t = xml.GetDictionary("SuppliersSettlementType", b.BalanceType.ToString()); %>
<tr>
<td><%= Html.Encode(b.SupplierName) %></td>
<td><%= Html.Encode(b.ResourceCode) %></td>
<td><%= t == null ? "" : Html.Encode(t.Value) %></td>
<td><%= Html.Encode(b.CreateByName) %></td>
<td><%= b.Id %></td>
<td><%= (b.DrawMoney ?? 0).ToString("0.00") %></td>
<td><a href="<%= Url.Action("PrintGroup", "GroupPayMentPrint", new { b.SupplierName, b.SupplierCode, DrawMoney = (b.DrawMoney ?? 0).ToString("0.00"), ResourceCode = b.ResourceCode, BalanceType = b.BalanceType, CreatedBy = b.CreatedBy }) %>">打印领款单</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("BalanceListGroup", "GroupPayMentPrint") %>?BalanceModel.SupplierName=<%= Url.Encode(m.SupplierName) %>&amp;BalanceModel.PayType=<%= m.PayType %>&amp;BalanceModel.DrawState=<%= m.DrawState %>&amp;pageIndex=<%= i %>&amp;pageSize=10"><%= i %></a>
<% } %></p>
