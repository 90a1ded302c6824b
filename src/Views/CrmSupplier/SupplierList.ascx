<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<% var list = Model.SupplierList;
   var search = Model.Supplier ?? new BELTETRA.NewModels.Model.Vacation.CrmSupplierModel { IsAvlid = 4 };
   var types = (List<SelectListItem>)ViewData["SupplierType"];
   string[] avlid = { "有效", "无效", "未签合同", "无有效合同" }; %>
<% if (ViewData["Message"] != null) { %><p class="message"><%= Html.Encode(ViewData["Message"]) %></p><% } %>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>类型</th><th>电话</th><th>传真</th><th>状态</th><th>添加时间</th><th>操作</th></tr>
<% foreach (var item in list) { var type = types.FirstOrDefault(t => t.Value == item.SupplierType.ToString()); %>
<tr>
<td><%= Html.Encode(item.SupplierCode) %></td>
<td><%= Html.Encode(item.SupplierName) %></td>
<td><%= type == null ? "" : Html.Encode(type.Text) %></td>
<td><%= Html.Encode(item.Phone) %></td>
<td><%= Html.Encode(item.Fax) %></td>
<td><%= item.IsAvlid >= 0 && item.IsAvlid < avlid.Length ? avlid[item.IsAvlid] : item.IsAvlid.ToString() %></td>
<td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="<%= Url.Action("SupplierInfo", "CrmSupplier", new { code = item.SupplierCode, detailTab = "0" }) %>">详细</a>
<a href="<%= Url.Action("Edite", "CrmSupplier", new { code = item.SupplierCode }) %>">修改</a>
<form action="<%= Url.Action("UpdareAvlid", "CrmSupplier") %>" method="post" style="display:inline">
<input type="hidden" name="Supplier.SupplierCode" value="<%= Html.Encode(item.SupplierCode) %>" />
<input type="hidden" name="Supplier.SupplierName" value="<%= Html.Encode(item.SupplierName) %>" />
<input type="hidden" name="Supplier.IsAvlid" value="<%= item.IsAvlid %>" />
<input type="hidden" name="Supplier.SelIsAvlid" value="<%= search.IsAvlid %>" />
<input type="hidden" name="Supplier.SupplierType" value="<%= search.SupplierType %>" />
<input type="submit" value="<%= item.IsAvlid == 0 ? "设为无效" : "设为有效" %>" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SupplierPaging", "CrmSupplier") %>?PagedSetting.PagedIndex=<%= i %>&amp;Supplier.SupplierName=<%= Url.Encode(search.SupplierName) %>&amp;Supplier.SupplierType=<%= search.SupplierType %>&amp;Supplier.IsAvlid=<%= search.IsAvlid %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("InitSupplier", "CrmSupplier") %>">返回供应商管理</a></p>
