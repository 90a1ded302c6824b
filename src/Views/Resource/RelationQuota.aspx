<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>使用资源的渠道</title></head>
<body>
<h1>产品 <%= Html.Encode(Model.InformationCode) %> 中使用资源 <%= Html.Encode(Model.ResourcesCode) %> 的渠道</h1>
<table id="channels" border="1">
<tr><th>渠道编号</th><th>渠道名称</th><th>操作</th></tr>
<% foreach (var item in Model.ChannelsModels) { %>
<tr><td><%= Html.Encode(item.ChannelsCode) %></td><td><%= Html.Encode(item.ChannelsName) %></td>
<td><a href="<%= Url.Action("SearchChannelQuota", "Resource", new { InformationCode = Model.InformationCode, ResourcesCode = Model.ResourcesCode, ChannelsCode = item.ChannelsCode }) %>">库存月份</a></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("SearchRelationProduct", "Resource", new { ResourcesCode = Model.ResourcesCode }) %>">返回产品</a></p>
</body>
</html>
