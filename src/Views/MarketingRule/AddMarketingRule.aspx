<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationMarketingQModel>" %>
<% var ruleTypes = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("MarketingRuleType"); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>营销规则</title></head>
<body>
<h1>库存 <%= Html.Encode(Model.QuotaCode) %> 的营销规则</h1>
<table id="rules" border="1">
<tr><th>编号</th><th>规则类型</th><th>天数/人数</th><th>每人优惠</th><th>状态</th><th>操作</th></tr>
<% for (int i = 0; i < Model.Models.Count; i++) { var item = Model.Models[i]; var type = ruleTypes.FirstOrDefault(t => t.Key == item.RuleType.ToString()); %>
<tr>
<td><%= item.Id %></td>
<td><%= type == null ? item.RuleType.ToString() : Html.Encode(type.Value) %></td>
<td><%= item.RuleNum %></td>
<td><%= item.Discount.ToString("0.00") %></td>
<td><%= item.IsValid == 1 ? "有效" : "无效" %></td>
<td><form action="<%= Url.Action("SetMarketingRuleValid") %>" method="post" style="display:inline">
<input type="hidden" name="Id" value="<%= item.Id %>" /><input type="hidden" name="QuotaCode" value="<%= Html.Encode(Model.QuotaCode) %>" />
<input type="hidden" name="IsValid" value="<%= item.IsValid == 1 ? 0 : 1 %>" /><input type="submit" value="<%= item.IsValid == 1 ? "设为无效" : "设为有效" %>" /></form>
<form action="<%= Url.Action("DeleteMarketingRule") %>" method="post" style="display:inline">
<input type="hidden" name="Id" value="<%= item.Id %>" /><input type="submit" value="删除" /></form>
<a href="<%= Url.Action("SearchMarketingRuleInfo", new { item.Id, Index = i }) %>">修改</a></td>
</tr>
<% } %>
</table>
<h2>批量添加</h2>
<% using (Html.BeginForm("SaveMarketingRule", "MarketingRule", FormMethod.Post)) { %>
<input type="hidden" name="QuotaCode" value="<%= Html.Encode(Model.QuotaCode) %>" />
<table border="1">
<tr><th>规则类型</th><th>天数/人数</th><th>每人优惠</th></tr>
<% for (int i = 0; i < 3; i++) { %>
<tr><td><select name="Models[<%= i %>].RuleType"><option value="0">-- 请选择 --</option>
<% foreach (var t in ruleTypes) { %><option value="<%= t.Key %>"><%= Html.Encode(t.Value) %></option><% } %></select></td>
<td><input type="text" name="Models[<%= i %>].RuleNum" value="0" /></td>
<td><input type="text" name="Models[<%= i %>].Discount" value="0" /></td></tr>
<% } %>
</table>
<p><input type="submit" value="添加" /></p>
<% } %>
</body>
</html>
