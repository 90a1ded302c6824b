<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationMarketingQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>营销规则明细</title></head>
<body>
<h1>营销规则明细</h1>
<p>产品 <%= Model.ProductModel == null ? Html.Encode(Model.InformationCode) : Html.Encode(Model.ProductModel.InformationName) %>，渠道 <%= Html.Encode(Model.ChannelsModel == null ? Model.ChannelsCode : Model.ChannelsModel.ChannelsName) %></p>
<table id="rules" border="1">
<tr><th>库存日期</th><th>规则类型</th><th>天数/人数</th><th>每人优惠</th><th>状态</th><th>操作</th></tr>
<% for (int i = 0; i < Model.QuotaMarketingList.Count; i++) { Model.QuotaMarketingList[i].Index = i; Html.RenderPartial("MarketingRuleDetailInfo", Model.QuotaMarketingList[i]); } %>
</table>
<p><a href="<%= Url.Action("SetQuotaMarketingRule", new { Model.InformationCode, Model.ChannelsCode }) %>">设置规则</a></p>
</body>
</html>
