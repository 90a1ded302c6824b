<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<% var list = Model.DistributorList;
   var search = Model.Distributor ?? new BELTETRA.NewModels.Model.Vacation.CrmDistributorsModel { Channel = 1 }; %>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>渠道</th><th>性质</th><th>负责人</th><th>添加人</th><th>审核状态</th><th>是否有效</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.DistributorsCode) %></td>
<td><a href="<%= Url.Action("ShowDistributorDetail", "Distributors", new { code = item.DistributorsCode, channeltype = item.Channel }) %>"><%= Html.Encode(item.Name) %></a></td>
<td><%= item.Channel == 1 ? "同业" : item.Channel == 2 ? "大客户" : item.Channel == 3 ? "门店" : "" %></td>
<td><%= Html.Encode(item.NatureValue) %></td>
<td><%= Html.Encode(item.ChargerName) %></td>
<td><%= Html.Encode(item.CreateByName) %></td>
<td><%= Html.Encode(item.StateName) %></td>
<td><%= Html.Encode(item.IsAvlidValue) %></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("QueryAllList", "Distributors") %>?PagedSetting.PagedIndex=<%= i %>&amp;Distributor.Channel=<%= search.Channel %>&amp;Distributor.Name=<%= Url.Encode(search.Name) %>&amp;Distributor.State=<%= search.State == 0 ? "" : search.State.ToString() %>&amp;Distributor.CreateBy=<%= search.CreateBy == Guid.Empty ? "" : search.CreateBy.ToString() %>&amp;IsMe=<%= Model.IsMe ? "true" : "false" %>"><%= i %></a>
<% } %></p>
