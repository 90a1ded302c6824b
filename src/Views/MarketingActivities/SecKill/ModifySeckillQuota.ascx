<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.VtSeckillQuotaModel>" %>
<% var isOpen = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("IsOpen"); %>
<h1>修改秒杀名额 <%= Model.Id %></h1>
<p>营销活动 <%= Html.Encode(Model.MarketCode) %>，产品 <%= Html.Encode(Model.InformationName) %>，出发日期 <%= Model.Dates.ToString("yyyy-MM-dd") %>，库存 <%= Html.Encode(Model.QuotaCode) %></p>
<form action="<%= Url.Action("SaveSeckillQuota", "MarketingActivities") %>" method="post">
<input type="hidden" name="Id" value="<%= Model.Id %>" />
<p>秒杀价 <input type="text" name="SeckillPrice" value="<%= Model.SeckillPrice.ToString("0.00") %>" /> 名额 <input type="text" name="SeckillNum" value="<%= Model.SeckillNum %>" /></p>
<p>秒杀时间 <input type="text" name="StartTime" value="<%= Model.StartTime.ToString("yyyy-MM-dd HH:mm") %>" /> 至 <input type="text" name="EndTime" value="<%= Model.EndTime.ToString("yyyy-MM-dd HH:mm") %>" /></p>
<p>是否开启 <select name="IsOpen"><% foreach (var t in isOpen) { %><option value="<%= t.Key %>"<%= t.Key == Model.IsOpen.ToString() ? " selected" : "" %>><%= Html.Encode(t.Value) %></option><% } %></select></p>
<p><input type="submit" value="保存" /></p>
</form>
