<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>使用资源的库存月份</title></head>
<body>
<h1>产品 <%= Html.Encode(Model.InformationCode) %> 渠道 <%= Html.Encode(Model.ChannelsCode) %> 使用资源 <%= Html.Encode(Model.ResourcesCode) %> 的月份</h1>
<ul id="months">
<% foreach (var month in Model.QuotaMonths) { %>
<li><a href="<%= Url.Action("SearchProductRelationResourcesQuotaDetailByMonth", "Resource", new { InformationCode = Model.InformationCode, ResourcesCode = Model.ResourcesCode, ChannelsCode = Model.ChannelsCode, Month = month }) %>"><%= Html.Encode(month) %></a></li>
<% } %>
</ul>
<p><a href="<%= Url.Action("SearchQuota", "Resource", new { InformationCode = Model.InformationCode, ResourcesCode = Model.ResourcesCode }) %>">返回渠道</a></p>
</body>
</html>
