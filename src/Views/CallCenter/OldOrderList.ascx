<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.VtOrdersList; %>
<table id="orders" border="1">
<tr><th>订单号</th><th>产品</th><th>应付</th><th>下单时间</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.ProduceName) %></td><td><%= item.TotalAccounts.ToString("0.00") %></td><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a class="page" href="<%= Url.Action("SearchOrderList", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.MemberId", Model.MemberModel == null ? "" : Model.MemberModel.MemberId.ToString() }, { "PagedSetting.PagedIndex", i }, { "PagedSetting.PagedSize", list.PagedSize } }) %>"><%= i %></a><% } %></p>
