<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<% var p = Model.ProductModel ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>月库存</title></head>
<body>
<h1>月库存：<%= Html.Encode(p.InformationName) %> <%= Html.Encode(Model.Month) %></h1>
<table id="quotas" border="1">
<tr><th>选择</th><th>出发日期</th><th>库存编号</th><th>配额</th><th>成人价</th><th>儿童价</th><th>市场参考价</th><th>状态</th><th>操作</th></tr>
<% int i = 0; foreach (var q in Model.QuotaModels) { i++; %>
<tr id="quota-<%= i %>">
<td><input type="checkbox" form="batch" name="SelQuotas" value="<%= Html.Encode(q.QuotaCode) %>" /></td>
<td><%= q.Dates.ToString("yyyy-MM-dd") %></td><td><%= Html.Encode(q.QuotaCode) %></td><td><%= q.BasicQuota %></td>
<td><%= q.AdultSellPrice.ToString("0.00") %></td><td><%= q.ChildSellPrice.ToString("0.00") %></td><td><%= q.StorePrice.ToString("0.00") %></td>
<td><%= q.IsLock ? "已锁定" : "未锁定" %><%= q.IsTeam ? " 已成团" : "" %></td>
<td><a href="<%= Url.Action("ModifyQuotaInfo", new { QuotaId = q.QuotaId, InformationNum = q.InformationNum }) %>">修改</a>
<form action="<%= Url.Action("UpdateQuotaIsLock") %>" method="post" style="display:inline"><input type="hidden" name="id" value="<%= q.QuotaId %>" /><input type="hidden" name="value" value="<%= q.IsLock ? 0 : 1 %>" /><input type="hidden" name="index" value="<%= i %>" /><input type="submit" value="<%= q.IsLock ? "解锁" : "锁定" %>" /></form>
<a href="<%= Url.Action("MSearchResources", new { QuotaCode = q.QuotaCode }) %>">资源</a>
<a href="<%= Url.Action("SearchResourceByQuota", new { QuotaCode = q.QuotaCode }) %>">资源详情</a>
<a href="<%= Url.Action("SearchMarketingByQuota", new { QuotaCode = q.QuotaCode }) %>">营销规则</a></td>
</tr>
<% } %>
</table>
<form id="batch" action="<%= Url.Action("BathDeleteQuota") %>" method="post">
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<input type="hidden" name="ChannelsCode" value="<%= Html.Encode(Model.ChannelsCode) %>" />
<input type="hidden" name="IsValid" value="2" />
<p><input type="submit" value="删除选中库存" /> <input type="submit" formaction="<%= Url.Action("GetAllResourceList") %>" value="设置选中库存的资源" />
<a href="<%= Url.Action("SearchQuotas", new { InformationCode = Model.InformationCode, ChannelsCode = Model.ChannelsCode }) %>">返回</a></p>
</form>
</body>
</html>
