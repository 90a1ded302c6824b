<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.ActivitiesQModel>" %>
<% var list = Model.QuotaModels;
   var query = "?X-Requested-With=XMLHttpRequest&amp;MarketCode=" + Url.Encode(Model.MarketCode) + "&amp;InformationName=" + Url.Encode(Model.InformationName)
       + "&amp;Type=" + Model.Type + "&amp;ProductType=" + Model.ProductType + "&amp;PagedSetting.PagedIndex="; %>
<form action="<%= Url.Action("AddSeckillQuota", "MarketingActivities") %>" method="post">
<input type="hidden" name="MarketCode" value="<%= Html.Encode(Model.MarketCode) %>" />
<table id="quotas" border="1">
<tr><th>选择</th><th>库存编号</th><th>产品</th><th>出发日期</th><th>成人价</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><input type="checkbox" name="QuotaCodes" value="<%= Html.Encode(item.QuotaCode) %>" /></td>
<td><%= Html.Encode(item.QuotaCode) %></td>
<td><%= Html.Encode(item.InformationName) %></td>
<td><%= item.Dates.ToString("yyyy-MM-dd") %></td>
<td><%= item.AdultSellPrice.ToString("0.00") %></td>
</tr>
<% } %>
</table>
<p><input type="submit" value="添加选中的库存" /></p>
</form>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchQuotas", "MarketingActivities") + query + i %>"><%= i %></a>
<% } %></p>
