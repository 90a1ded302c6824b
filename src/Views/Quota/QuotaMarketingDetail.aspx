<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationMarketingQModel>" %>
<% var dict = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存营销规则</title></head>
<body>
<h1>库存 <%= Html.Encode(Model.QuotaCode) %> 的营销规则</h1>
<table id="rules" border="1">
<tr><th>编号</th><th>规则类型</th><th>状态</th></tr>
<% foreach (var m in Model.QuotaMarketingList) { var type = dict.GetDictionary("MarketingRuleType", m.RuleType.ToString()); %>
<tr><td><%= m.Id %></td><td><%= type == null ? m.RuleType.ToString() : Html.Encode(type.Value) %></td><td><%= m.IsValid == 1 ? "有效" : "无效" %></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("AddMarketingRule", "MarketingRule", new { QuotaCode = Model.QuotaCode }) %>">设置营销规则</a></p>
</body>
</html>
