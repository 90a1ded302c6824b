<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.VtSeckillModel>" %>
<% Func<string, string, string> options = (list, selected) => string.Join("", ((IList<SelectListItem>)ViewData[list]).Select(i =>
       "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == selected ? " selected" : "") + ">" + Html.Encode(i.Text) + "</option>")); %>
<h1>秒杀规则</h1>
<% if (Model.MarketingModel != null) { %><p>营销活动 <%= Html.Encode(Model.MarketingModel.MarketCode) %> <%= Html.Encode(Model.MarketingModel.MarketName) %>（<%= Html.Encode(Model.MarketingModel.MarketTypeValue) %>）</p><% } %>
<form action="<%= Url.Action("ModifySecKillRule", "MarketingActivities") %>" method="post">
<input type="hidden" name="Scode" value="<%= Html.Encode(Model.Scode) %>" />
<input type="hidden" name="MarketCode" value="<%= Html.Encode(Model.MarketCode) %>" />
<p>支付方式 <select name="PayType"><%= options("PayTypeList", Model.PayType.ToString()) %></select></p>
<p>参与人 <select name="Partaker"><%= options("PersonList", Model.Partaker.ToString()) %></select></p>
<p>每单可订人数 <input type="text" name="BookPersonNum" value="<%= Model.BookPersonNum %>" /></p>
<p><input type="submit" value="保存" /></p>
</form>
