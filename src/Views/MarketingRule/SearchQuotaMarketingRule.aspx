<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationMarketingQModel>" %>
<% var ruleTypes = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("MarketingRuleType"); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>设置营销规则</title></head>
<body>
<h1>设置营销规则</h1>
<p>产品 <%= Model.ProductModel == null ? Html.Encode(Model.InformationCode) : Html.Encode(Model.ProductModel.InformationName) %>，渠道 <%= Html.Encode(Model.ChannelsModel == null ? Model.ChannelsCode : Model.ChannelsModel.ChannelsName) %></p>
<table id="rules" border="1">
<tr><th>库存日期</th><th>规则类型</th><th>天数/人数</th><th>每人优惠</th><th>状态</th></tr>
<% foreach (var item in Model.QuotaMarketingList) { var type = ruleTypes.FirstOrDefault(t => t.Key == item.RuleType.ToString()); %>
<tr><td><%= item.Dates.ToString("yyyy-MM-dd") %></td><td><%= type == null ? item.RuleType.ToString() : Html.Encode(type.Value) %></td>
<td><%= item.RuleNum %></td><td><%= item.Discount.ToString("0.00") %></td><td><%= item.IsValid == 1 ? "有效" : "无效" %></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("SearchQuotasMarketingRuleDetail", new { Model.InformationCode, Model.ChannelsCode }) %>">规则明细</a></p>
<h2>给库存日期在范围内的库存添加规则</h2>
<% using (Html.BeginForm("SaveSetQuotaMarketingRule", "MarketingRule", FormMethod.Post)) { %>
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<input type="hidden" name="ChannelsCode" value="<%= Html.Encode(Model.ChannelsCode) %>" />
<p>库存日期 <input type="text" name="StartDate" placeholder="yyyy-MM-dd" /> 至 <input type="text" name="EndDate" placeholder="yyyy-MM-dd" /></p>
<p>规则类型 <select name="RuleType"><% foreach (var t in ruleTypes) { %><option value="<%= t.Key %>"><%= Html.Encode(t.Value) %></option><% } %></select>
天数/人数 <input type="text" name="RuleNum" value="0" /> 每人优惠 <input type="text" name="Discount" value="0" /></p>
<p><input type="submit" value="设置" /></p>
<% } %>
<form action="<%= Url.Action("CheckIsValidQuotaMarketingRule") %>" method="post">
<input type="hidden" name="ChannelsCode" value="<%= Html.Encode(Model.ChannelsCode) %>" />
<p>已有的有效规则类型：库存日期 <input type="text" name="StartDate" /> 至 <input type="text" name="EndDate" /> <input type="submit" value="查询" /></p>
</form>
</body>
</html>
