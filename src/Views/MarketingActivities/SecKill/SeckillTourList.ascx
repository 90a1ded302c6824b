<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.ActivitiesQModel>" %>
<% var list = Model.SeckillQuotaPagedList;
   var query = "?MarketCode=" + Url.Encode(Model.MarketCode) + "&amp;InformationName=" + Url.Encode(Model.InformationName) + "&amp;Type=" + Model.Type + "&amp;ProductType=" + Model.ProductType
       + "&amp;IsOpen=" + Model.IsOpen + "&amp;SeckillState=" + Model.SeckillState + "&amp;PagedSetting.PagedIndex="; %>
<table id="seckillquotas" border="1">
<tr><th>编号</th><th>营销活动</th><th>产品</th><th>产品类型</th><th>出发日期</th><th>原价</th><th>秒杀价</th><th>名额</th><th>秒杀时间</th><th>是否开启</th><th>状态</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= item.Id %></td>
<td><%= Html.Encode(item.MarketCode) %></td>
<td><%= Html.Encode(item.InformationName) %></td>
<td><%= Html.Encode(item.TypeValue) %></td>
<td><%= item.Dates.ToString("yyyy-MM-dd") %></td>
<td><%= item.AdultSellPrice.ToString("0.00") %></td>
<td><%= item.SeckillPrice.ToString("0.00") %></td>
<td><%= item.SeckillNum %></td>
<td><%= item.StartTime.ToString("yyyy-MM-dd HH:mm") %> 至 <%= item.EndTime.ToString("yyyy-MM-dd HH:mm") %></td>
<td><%= Html.Encode(item.IsOpenValue) %></td>
<td><%= Html.Encode(item.SeckillStateValue) %></td>
<td><a href="<%= Url.Action("ModifySeckillQuota", "MarketingActivities", new { id = item.Id }) %>">修改</a>
<form action="<%= Url.Action("IsCloseSeckillQuota", "MarketingActivities") %>" method="post" style="display:inline">
<input type="hidden" name="id" value="<%= item.Id %>" /><input type="submit" value="可否修改" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("SearchSecKillTours", "MarketingActivities") + query + i %>"><%= i %></a>
<% } %></p>
