<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<% var list = Model.DistributorList; %>
<table id="children" border="1">
<tr><th>编号</th><th>名称</th><th>负责人</th><th>审核状态</th><th>是否有效</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.DistributorsCode) %></td>
<td><a href="<%= Url.Action("BigCustomerInfo", "BigCustomerManage", new { code = item.DistributorsCode }) %>"><%= Html.Encode(item.Name) %></a></td>
<td><%= Html.Encode(item.ChargerName) %></td>
<td><%= Html.Encode(item.StateName) %></td>
<td><%= Html.Encode(item.IsAvlidValue) %></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("DetailPaging", "BigCustomerManage") %>?PagedSetting.PagedIndex=<%= i %>&amp;Distributor.OrganId=<%= Model.Distributor.OrganModel != null && Model.Distributor.OrganModel.OrganId != Guid.Empty ? Model.Distributor.OrganModel.OrganId : Model.Distributor.OrganId %>"><%= i %></a>
<% } %></p>
