<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotInformationMarketingModel>" %>
<% var ruleTypes = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("MarketingRuleType"); %>
<tr id="rule<%= Model.Index %>"><td colspan="6">
<form action="<%= Url.Action("SaveQuotaMarketingRuleInfo", "MarketingRule") %>" method="post">
<input type="hidden" name="Id" value="<%= Model.Id %>" /><input type="hidden" name="Index" value="<%= Model.Index %>" />
库存日期 <%= Model.Dates.ToString("yyyy-MM-dd") %>
规则类型 <select name="RuleType"><% foreach (var t in ruleTypes) { %><option value="<%= t.Key %>"<%= t.Key == Model.RuleType.ToString() ? " selected" : "" %>><%= Html.Encode(t.Value) %></option><% } %></select>
天数/人数 <input type="text" name="RuleNum" value="<%= Model.RuleNum %>" />
每人优惠 <input type="text" name="Discount" value="<%= Model.Discount.ToString("0.00") %>" />
<input type="submit" value="保存" />
</form></td></tr>
