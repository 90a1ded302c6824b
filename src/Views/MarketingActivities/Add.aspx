<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtMarketingModel>" %>
<% var m = Model ?? new BELTETRA.NewModels.Model.Vacation.VtMarketingModel();
   Func<string, string, string> options = (list, selected) => string.Join("", ((IList<SelectListItem>)ViewData[list]).Select(i =>
       "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == selected ? " selected" : "") + ">" + Html.Encode(i.Text) + "</option>")); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= Model == null ? "添加营销活动" : "修改营销活动" %></title></head>
<body>
<h1><%= Model == null ? "添加营销活动" : "修改营销活动 " + Html.Encode(m.MarketCode) %></h1>
<% using (Html.BeginForm("Save", "MarketingActivities", FormMethod.Post)) { %>
<input type="hidden" name="MarketCode" value="<%= Html.Encode(m.MarketCode) %>" />
<p>名称 <input type="text" name="MarketName" value="<%= Html.Encode(m.MarketName) %>" /></p>
<p>活动类型 <select name="MarketType"><%= options("MarketTypeList", m.MarketType.ToString()) %></select></p>
<p>出港城市 <select name="OutCity"><%= options("OutCityList", m.OutCity) %></select></p>
<p>开始日期 <input type="text" name="StartDate" value="<%= Model == null ? "" : m.StartDate.ToString("yyyy-MM-dd") %>" />
结束日期 <input type="text" name="EndDate" value="<%= Model == null ? "" : m.EndDate.ToString("yyyy-MM-dd") %>" /></p>
<p>是否开启 <select name="IsOpen"><%= options("IsOpenList", Model == null ? "" : m.IsOpen.ToString()) %></select></p>
<p>订单类型 <select name="OrderDetailType"><%= options("OrderDetailTypeList", m.OrderDetailType) %></select></p>
<p>活动说明<br /><textarea name="Content" rows="6" cols="60"><%= Html.Encode(m.Content) %></textarea></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("Search") %>">返回列表</a></p>
<% } %>
<form action="<%= Url.Action("CheckMarketingTypeIsExists") %>" method="post">
<input type="hidden" name="MarketCode" value="<%= Html.Encode(m.MarketCode) %>" />
<p>活动类型是否已有 <select name="MarketType"><%= options("MarketTypeList", m.MarketType.ToString()) %></select> <input type="submit" value="检查" /></p>
</form>
</body>
</html>
