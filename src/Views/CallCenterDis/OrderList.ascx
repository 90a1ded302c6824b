<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<% var list = ViewData["list"] as BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.VtOrdersModel> ?? new BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>();
   var d = (BELTETRA.NewModels.Model.Vacation.CrmDistributorsModel)ViewData["DistributorsModel"]; %>
<table id="orders" border="1">
<tr><th>订单号</th><th>产品</th><th>应付</th><th>下单时间</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.ProduceName) %></td><td><%= item.TotalAccounts.ToString("0.00") %></td><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a href="<%= Url.Action("QueryPage", "CallCenterDis", new { DistributorsCode = d.DistributorsCode, MobilePhone = "", TelPhone = "", OrganName = "", pageIndex = i, pageSize = list.PagedSize }) %>"><%= i %></a><% } %></p>
