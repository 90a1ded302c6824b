<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<table border="1"><tr><th>缴款单号</th><th>渠道</th><th>金额</th><th>状态</th><th>缴款人</th><th>日期</th><th></th></tr>
<% foreach (var item in Model.MoneyConfirmedList) { %><tr><td><%= item.PayInCode %></td><td><%= Html.Encode(item.ChannelTypeName) %></td><td><%= item.Total.ToString("0.00") %></td><td><%= Html.Encode(item.PayInStateName) %></td><td><%= Html.Encode(item.CreateName) %></td><td><%= item.CreateDate.ToString("yyyy-MM-dd") %></td><td><a href="/SinglePayIn/DetailCommon?PayInCode=<%= item.PayInCode %>&amp;payInState=<%= item.PayInState %>">详情</a></td></tr><% } %>
</table>
