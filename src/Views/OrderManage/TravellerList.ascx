<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<table border="1" class="travellers">
<tr><th>姓名</th><th>拼音</th><th>证件号</th><th>手机</th></tr>
<% foreach (var t in Model.TravellerList) { %>
<tr><td><%= Html.Encode(t.Name) %></td><td><%= Html.Encode(t.PinYinName) %></td><td><%= Html.Encode(t.CertifyNo) %></td><td><%= Html.Encode(t.Mobile) %></td></tr>
<% } %>
</table>
<% var code = Model.OrderModel == null ? "" : Model.OrderModel.OrdersCode;
   for (var i = 1; i <= Model.TravellerList.PageCount; i++) { %><a href="/OrderManage/TravellerPaging?OrderModel.OrdersCode=<%= Url.Encode(code) %>&amp;PagedSetting.PagedIndex=<%= i %>"><%= i %></a> <% } %>
