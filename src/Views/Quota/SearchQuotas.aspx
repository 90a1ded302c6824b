<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<% var p = Model.ProductModel ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel();
   var c = Model.ChannelsModel ?? new BELTETRA.NewModels.Model.Vacation.HotChannelsModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>渠道库存</title></head>
<body>
<h1>渠道库存：<%= Html.Encode(p.InformationName) %> <%= Html.Encode(c.ChannelsName) %></h1>
<p id="months">月份：
<% foreach (var m in Model.QuotaMonths) { %><a href="<%= Url.Action("SearchQuotasByMonth", new { InformationCode = Model.InformationCode, ChannelsCode = Model.ChannelsCode, Month = m }) %>"><%= m %></a> <% } %>
<a href="<%= Url.Action("SearchQuotasByMonth", new { InformationCode = Model.InformationCode, ChannelsCode = Model.ChannelsCode }) %>">全部</a></p>
<p><a href="<%= Url.Action("AddQuotas", new { InformationCode = Model.InformationCode, ChannelsCode = Model.ChannelsCode }) %>">批量添加库存</a>
<a href="<%= Url.Action("ModifyChannels", "Channels", new { InformationNum = Model.InformationCode }) %>">返回渠道</a></p>
</body>
</html>
