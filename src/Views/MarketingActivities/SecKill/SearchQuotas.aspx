<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ActivitiesQModel>" %>
<% Func<string, string, string> options = (list, selected) => string.Join("", ((IList<SelectListItem>)ViewData[list]).Select(i =>
       "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == selected ? " selected" : "") + ">" + Html.Encode(i.Text) + "</option>")); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加秒杀名额</title></head>
<body>
<h1>添加秒杀名额</h1>
<% if (Model.MarketingModel != null) { %><p>营销活动 <%= Html.Encode(Model.MarketingModel.MarketCode) %> <%= Html.Encode(Model.MarketingModel.MarketName) %></p><% } %>
<form action="<%= Url.Action("SearchQuotas") %>" method="get">
<input type="hidden" name="X-Requested-With" value="XMLHttpRequest" />
<input type="hidden" name="MarketCode" value="<%= Html.Encode(Model.MarketCode) %>" />
<p>产品名称 <input type="text" name="InformationName" />
产品类型 <select name="Type"><%= options("PTypeList", "") %></select>
线路类别 <select name="ProductType"><%= options("LineClassList", "") %></select>
<input type="submit" value="查询库存" /></p>
</form>
<p><a href="<%= Url.Action("SearchSecKillTours", new { Model.MarketCode }) %>">已有秒杀名额</a> <a href="<%= Url.Action("Search") %>">营销活动</a></p>
</body>
</html>
