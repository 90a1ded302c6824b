<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ActivitiesQModel>" %>
<% Func<string, string, string> options = (list, selected) => string.Join("", ((IList<SelectListItem>)ViewData[list]).Select(i =>
       "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == selected ? " selected" : "") + ">" + Html.Encode(i.Text) + "</option>")); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>秒杀名额</title></head>
<body>
<h1>秒杀名额</h1>
<form action="<%= Url.Action("SearchSecKillTours") %>" method="get">
<p>营销活动编号 <input type="text" name="MarketCode" value="<%= Html.Encode(Model.MarketCode) %>" />
产品名称 <input type="text" name="InformationName" value="<%= Html.Encode(Model.InformationName) %>" />
产品类型 <select name="Type"><%= options("PTypeList", Model.Type.ToString()) %></select>
线路类别 <select name="ProductType"><%= options("LineClassList", Model.ProductType.ToString()) %></select>
是否开启 <select name="IsOpen"><%= options("IsOpenList", Model.IsOpen.ToString()) %></select>
秒杀状态 <select name="SeckillState"><%= options("SeckillStateList", Model.SeckillState.ToString()) %></select>
<input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("/Views/MarketingActivities/SecKill/SeckillTourList.ascx", Model); %>
<p><a href="<%= Url.Action("Search") %>">营销活动</a></p>
</body>
</html>
