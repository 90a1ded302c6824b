<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<% var p = Model.ProductModel ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>月库存</title></head>
<body>
<h1>月库存：<%= Html.Encode(p.InformationName) %> <%= Html.Encode(Model.Month) %></h1>
<table id="quotas" border="1">
<tr><th>出发日期</th><th>库存编号</th><th>配额</th><th>成人价</th><th>儿童价</th><th>市场参考价</th><th>状态</th><th>查看</th></tr>
<% foreach (var q in Model.QuotaModels) { %>
<tr><td><%= q.Dates.ToString("yyyy-MM-dd") %></td><td><%= Html.Encode(q.QuotaCode) %></td><td><%= q.BasicQuota %></td>
<td><%= q.AdultSellPrice.ToString("0.00") %></td><td><%= q.ChildSellPrice.ToString("0.00") %></td><td><%= q.StorePrice.ToString("0.00") %></td>
<td><%= q.IsLock ? "已锁定" : "未锁定" %><%= q.IsTeam ? " 已成团" : "" %></td>
<td><a href="<%= Url.Action("SearchResourceByQuota", new { QuotaCode = q.QuotaCode }) %>">资源</a>
<a href="<%= Url.Action("SearchMarketingByQuota", new { QuotaCode = q.QuotaCode }) %>">营销规则</a></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("SearchQuotasDetail", new { InformationCode = Model.InformationCode, ChannelsCode = Model.ChannelsCode }) %>">返回</a></p>
</body>
</html>
