<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.ActivitiesQModel>" %>
<table id="marketings" border="1">
<tr><th>编号</th><th>名称</th><th>类型</th><th>出港城市</th><th>开始日期</th><th>结束日期</th><th>是否开启</th><th>操作</th></tr>
<% foreach (var item in Model.MarketingModels) { %>
<tr>
<td><%= Html.Encode(item.MarketCode) %></td>
<td><%= Html.Encode(item.MarketName) %></td>
<td><%= Html.Encode(item.MarketTypeValue) %></td>
<td><%= Html.Encode(item.OutCityValue) %></td>
<td><%= item.StartDate.ToString("yyyy-MM-dd") %></td>
<td><%= item.EndDate.ToString("yyyy-MM-dd") %></td>
<td><%= Html.Encode(item.IsOpenValue) %></td>
<td><a href="<%= Url.Action("Modify", "MarketingActivities", new { id = item.Id }) %>">修改</a>
<a href="<%= Url.Action("AddSecKillRule", "MarketingActivities", new { item.MarketCode }) %>">秒杀规则</a>
<a href="<%= Url.Action("SearchQuotas", "MarketingActivities", new { item.MarketCode }) %>">添加秒杀名额</a>
<a href="<%= Url.Action("SearchSecKillTours", "MarketingActivities", new { item.MarketCode }) %>">秒杀名额</a></td>
</tr>
<% } %>
</table>
