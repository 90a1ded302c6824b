<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<% var h = Model.HotInformation; %>
<h1><%= Html.Encode(h.InformationName) %></h1>
<table border="1">
<tr><th>产品编号</th><td id="code"><%= Html.Encode(h.InformationCode) %></td></tr>
<tr><th>目的地</th><td><%= h.DepartcityValue == null ? "" : Html.Encode(h.DepartcityValue.Value) %></td></tr>
<tr><th>行程天数</th><td><%= h.TravelDays %></td></tr>
<tr><th>最低价</th><td><%= h.MinPrice == null ? "无余位" : h.MinPrice.Value.ToString("0.00") %></td></tr>
<tr><th>付款方式</th><td><%= h.PaymentType == 1 ? "预付定金" : "全额支付" %></td></tr>
<tr><th>产品特色</th><td><%= Html.Encode(h.Features) %></td></tr>
</table>
<p><a href="<%= Url.Action("Tour") %>?date=<%= DateTime.Today.ToString("yyyy-MM-dd") %>&amp;productCode=<%= Url.Encode(h.InformationCode) %>&amp;channelsType=<%= Model.ChannelsType %>">价格日历</a>
<a href="<%= Url.Action(Model.ChannelsType == 2 ? "InformationCustomer" : "Information") %>/<%= Url.Encode(h.InformationCode) %>">出团须知</a></p>
<h2>推荐产品</h2>
<ul><% foreach (var p in Model.HotSubjoinProductModels) { %><li><%= Html.Encode(p.InformationCode) %> <%= Html.Encode(p.InformationName) %></li><% } %></ul>
