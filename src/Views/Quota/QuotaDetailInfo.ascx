<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotQuotaModel>" %>
<% var q = Model; %>
<table id="quota" border="1">
<tr><th>出发日期</th><th>库存编号</th><th>配额</th><th>成人价</th><th>儿童价</th><th>市场参考价</th><th>状态</th></tr>
<tr id="quota-<%= q.Index %>"><td><%= q.Dates.ToString("yyyy-MM-dd") %></td><td><%= Html.Encode(q.QuotaCode) %></td><td><%= q.BasicQuota %></td>
<td><%= q.AdultSellPrice.ToString("0.00") %></td><td><%= q.ChildSellPrice.ToString("0.00") %></td><td><%= q.StorePrice.ToString("0.00") %></td>
<td><%= q.IsLock ? "已锁定" : "未锁定" %><%= q.IsTeam ? " 已成团" : "" %></td></tr>
</table>
<p><a href="<%= Url.Action("SearchQuotasByMonth", "Quota", new { InformationCode = q.InformationNum, ChannelsCode = q.ChannelsCode, Month = q.Dates.ToString("yyyy-MM") }) %>">返回月库存</a></p>
