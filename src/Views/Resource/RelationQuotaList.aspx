<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>使用资源的库存</title></head>
<body>
<h1>产品 <%= Html.Encode(Model.ProductModel == null ? Model.InformationCode : Model.ProductModel.InformationName) %> 使用资源 <%= Html.Encode(Model.ResourcesCode) %> 的库存</h1>
<table id="quotas" border="1">
<tr><th>日期</th><th>库存编号</th><th>渠道</th><th>成团</th><th>操作</th></tr>
<% foreach (var item in Model.QuotaModels) { %>
<tr><td><%= item.Dates.ToString("yyyy-MM-dd") %></td><td><%= Html.Encode(item.QuotaCode) %></td><td><%= Html.Encode(item.ChannelsCode) %></td>
<td><%= item.IsTeam ? "已成团" : "未成团" %></td>
<td><a href="<%= Url.Action("SearchResourceByQuota", "Resource", new { QuotaCode = item.QuotaCode, ResourcesCode = Model.ResourcesCode }) %>">当日资源</a></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("SearchQuota", "Resource", new { InformationCode = Model.InformationCode, ResourcesCode = Model.ResourcesCode }) %>">返回渠道</a></p>
</body>
</html>
