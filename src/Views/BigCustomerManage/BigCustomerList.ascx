<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<% var list = Model.DistributorList;
   var search = Model.Distributor ?? new BELTETRA.NewModels.Model.Vacation.CrmDistributorsModel(); %>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>负责人</th><th>电话</th><th>销售人员</th><th>审核状态</th><th>是否有效</th><th>黑名单</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.DistributorsCode) %></td>
<td><a href="<%= Url.Action("BigCustomerInfo", "BigCustomerManage", new { code = item.DistributorsCode }) %>"><%= Html.Encode(item.Name) %></a></td>
<td><%= Html.Encode(item.ChargerName) %></td>
<td><%= Html.Encode(item.Phone) %></td>
<td><%= Html.Encode(item.CreateByName) %></td>
<td><%= Html.Encode(item.StateName) %></td>
<td><%= Html.Encode(item.IsAvlidValue) %></td>
<td><%= item.Blacklist == 2 ? "是" : "否" %></td>
<td><a href="<%= Url.Action("Edit", "BigCustomerManage", new { code = item.DistributorsCode }) %>">修改</a>
<a href="<%= Url.Action("SetBlacklist", "BigCustomerManage", new { code = item.DistributorsCode, blacklist = item.Blacklist }) %>"><%= item.Blacklist == 2 ? "移出黑名单" : "加入黑名单" %></a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("QueryList", "BigCustomerManage") %>?PagedSetting.PagedIndex=<%= i %>&amp;Distributor.Name=<%= Url.Encode(search.Name) %>&amp;Distributor.State=<%= search.State == 0 ? "" : search.State.ToString() %>&amp;Distributor.IndustryNature=<%= search.IndustryNature %>&amp;Distributor.ClientSource=<%= search.ClientSource %>&amp;Distributor.CreateBy=<%= search.CreateBy == Guid.Empty ? "" : search.CreateBy.ToString() %>"><%= i %></a>
<% } %></p>
