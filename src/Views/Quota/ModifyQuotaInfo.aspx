<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotQuotaModel>" %>
<% var q = Model; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改库存</title></head>
<body>
<h1>修改库存：<%= Html.Encode(q.QuotaCode) %> <%= q.Dates.ToString("yyyy-MM-dd") %></h1>
<% if (q.IsTeam) { %><p class="message">该日期已成团。</p><% } %>
<% using (Html.BeginForm("SaveQuotaInfo", "Quota", FormMethod.Post)) { %>
<input type="hidden" name="QuotaId" value="<%= q.QuotaId %>" />
<input type="hidden" name="InformationNum" value="<%= Html.Encode(q.InformationNum) %>" />
<p>配额 <input type="text" name="BasicQuota" value="<%= q.BasicQuota %>" /></p>
<p>成人价 <input type="text" name="AdultSellPrice" value="<%= q.AdultSellPrice.ToString("0.00") %>" /></p>
<p>儿童价 <input type="text" name="ChildSellPrice" value="<%= q.ChildSellPrice.ToString("0.00") %>" /></p>
<p>市场参考价 <input type="text" name="StorePrice" value="<%= q.StorePrice.ToString("0.00") %>" /></p>
<p><input type="submit" value="保存" /></p>
<% } %>
<form action="<%= Url.Action("CheckQuotaResourceById") %>" method="post"><p><input type="hidden" name="QuotaCode" value="<%= Html.Encode(q.QuotaCode) %>" /><input type="submit" value="检查是否有固定资源" />
<a href="<%= Url.Action("MSearchResources", new { QuotaCode = q.QuotaCode }) %>">资源</a>
<a href="<%= Url.Action("SearchQuotasByMonth", new { InformationCode = q.InformationNum, ChannelsCode = q.ChannelsCode, Month = q.Dates.ToString("yyyy-MM") }) %>">返回月库存</a></p></form>
</body>
</html>
