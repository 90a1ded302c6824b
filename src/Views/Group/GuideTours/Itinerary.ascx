<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OnLineLineQModel>" %>
<% var p = Model.HotInformationModel; %>
<div class="itinerary">
<h2><%: p.InformationName %></h2>
<p>产品编号 <%: p.InformationCode %>；<%: p.TypeValue == null ? "" : p.TypeValue.Value %> <%: p.ProductTypeErea %>；出发城市 <%: p.DepartcityValue == null ? "" : p.DepartcityValue.Value %>；主题 <%: p.TopicsTagsValue == null ? "" : p.TopicsTagsValue.Value %>；<%: p.TravelDays %> 天</p>
<p><%: p.Features %></p>
<table>
<tr><th>天</th><th>行程</th><th>交通</th><th>餐饮</th></tr>
<% foreach (var t in Model.TravelModels) { %><tr><td>第<%: t.Days %>天</td><td><b><%: t.Title %></b><br /><%= t.Content %></td><td><%: t.TrafficValue %></td><td><%: t.DietVlaue %></td></tr><% } %>
</table>
</div>
