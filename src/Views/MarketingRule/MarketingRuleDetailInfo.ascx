<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotInformationMarketingModel>" %>
<% var type = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionary("MarketingRuleType", Model.RuleType.ToString()); %>
<tr id="rule<%= Model.Index %>">
<td><%= Model.Dates.ToString("yyyy-MM-dd") %></td>
<td><%= type == null ? Model.RuleType.ToString() : Html.Encode(type.Value) %></td>
<td><%= Model.RuleNum %></td>
<td><%= Model.Discount.ToString("0.00") %></td>
<td><%= Model.IsValid == 1 ? "有效" : "无效" %></td>
<td><form action="<%= Url.Action("UpdateMarketingRuleIsValid", "MarketingRule") %>" method="post" style="display:inline">
<input type="hidden" name="Id" value="<%= Model.Id %>" /><input type="hidden" name="Index" value="<%= Model.Index %>" />
<input type="hidden" name="IsValid" value="<%= Model.IsValid == 1 ? 0 : 1 %>" /><input type="submit" value="<%= Model.IsValid == 1 ? "设为无效" : "设为有效" %>" /></form>
<a href="<%= Url.Action("SearchMarketingRuleInfo", "MarketingRule", new { Model.Id, Model.Index }) %>">修改</a></td>
</tr>
