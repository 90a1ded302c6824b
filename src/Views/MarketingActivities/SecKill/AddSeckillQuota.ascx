<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.VtSeckillQuotaQModel>" %>
<% var isOpen = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("IsOpen"); %>
<h1>添加秒杀名额</h1>
<form action="<%= Url.Action("SaveSeckillQuotas", "MarketingActivities") %>" method="post">
<input type="hidden" name="MarketCode" value="<%= Html.Encode(Model.MarketCode) %>" />
<p>营销活动 <%= Html.Encode(Model.MarketCode) %>，库存
<% foreach (var code in Model.QuotaCodes) { %><input type="hidden" name="QuotaCodes" value="<%= Html.Encode(code) %>" /><%= Html.Encode(code) %> <% } %></p>
<p>秒杀价 <input type="text" name="SeckillPrice" /> 名额 <input type="text" name="SeckillNum" /></p>
<p>秒杀时间 <input type="text" name="StartTime" placeholder="yyyy-MM-dd HH:mm" /> 至 <input type="text" name="EndTime" placeholder="yyyy-MM-dd HH:mm" /></p>
<p>是否开启 <select name="IsOpen"><% foreach (var t in isOpen) { %><option value="<%= t.Key %>"><%= Html.Encode(t.Value) %></option><% } %></select></p>
<p><input type="submit" value="保存" /></p>
</form>
