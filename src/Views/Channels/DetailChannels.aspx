<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotChannelsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品渠道</title></head>
<body>
<h1>产品渠道：<%= Html.Encode(Model.InformationNum) %></h1>
<table id="channels" border="1">
<tr><th>渠道编号</th><th>渠道</th><th>返佣奖励金额</th><th>库存</th></tr>
<% foreach (var c in Model.ChannelsModels ?? new List<BELTETRA.NewModels.Model.Vacation.HotChannelsModel>()) { %>
<tr><td><%= Html.Encode(c.ChannelsCode) %></td><td><%= Html.Encode(c.ChannelsName) %></td><td><%= c.RewardMoney.ToString("0.00") %></td>
<td><a href="<%= Url.Action("SearchQuotasDetail", "Quota", new { InformationCode = c.InformationNum, ChannelsCode = c.ChannelsCode }) %>">查看库存</a></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("ModifyChannels", new { InformationNum = Model.InformationNum }) %>">修改</a></p>
</body>
</html>
