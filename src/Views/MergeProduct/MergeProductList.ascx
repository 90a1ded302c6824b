<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotMergeProductQModel>" %>
<% var list = Model.HotMergeProductList;
   var search = Model.HotMergeProduct ?? new BELTETRA.NewModels.Model.Vacation.HotMergeProductModel { IsValid = 3 }; %>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>出发城市</th><th>打包产品</th><th>状态</th><th>添加时间</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.MergeProCode) %></td>
<td><%= Html.Encode(item.MergeProName) %></td>
<td><%= Html.Encode(item.DepartcityValue) %></td>
<td><%= Html.Encode(item.InformationCodes) %></td>
<td><%= item.IsValid == 1 ? "有效" : "无效" %></td>
<td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="<%= Url.Action("EditMergeProduct", "MergeProduct", new { ProCode = item.MergeProCode }) %>">修改</a>
<form action="<%= Url.Action("UpdateIsAvlid", "MergeProduct") %>" method="post" style="display:inline">
<input type="hidden" name="id" value="<%= item.Id %>" />
<input type="hidden" name="isValid" value="<%= item.IsValid == 1 ? 0 : 1 %>" />
<input type="submit" value="<%= item.IsValid == 1 ? "设为无效" : "设为有效" %>" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchMergeProduct", "MergeProduct") %>?PagedSetting.PagedIndex=<%= i %>&amp;HotMergeProduct.MergeProName=<%= Url.Encode(search.MergeProName) %>&amp;HotMergeProduct.Departcity=<%= Url.Encode(search.Departcity) %>&amp;HotMergeProduct.IsValid=<%= search.IsValid %>"><%= i %></a>
<% } %></p>
