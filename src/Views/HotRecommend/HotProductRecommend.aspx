<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotRecommendQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>板块产品</title></head>
<body>
<% var m = Model.HotRecommendModuleModel;
   var city = Request["departcityValue"]; %>
<h1>板块产品：<%= Html.Encode(m.RecommendModuleName) %></h1>
<form action="<%= Url.Action("SearchHotProductRecommend", "HotRecommend") %>" method="get">
<input type="hidden" name="code" value="<%= Html.Encode(m.RecommendModuleCode) %>" />
<p>出发城市 <select name="departcityValue">
<% foreach (var item in (List<SelectListItem>)ViewData["DepartcityList"]) { %><option value="<%= item.Value %>"<%= item.Value == city ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select> <input type="submit" value="查看" /> <a href="<%= Url.Action("SearchHotRecommend") %>">返回板块列表</a></p>
</form>
<% if (!string.IsNullOrEmpty(city)) { %>
<% Html.RenderPartial("~/Views/HotRecommend/HotProductRecommendList.ascx", Model); %>
<h2>添加产品</h2>
<% using (Html.BeginForm("Paging", "HotRecommend", FormMethod.Post)) { %>
<input type="hidden" name="HotRecommendModuleModel.RecommendModuleCode" value="<%= Html.Encode(m.RecommendModuleCode) %>" />
<input type="hidden" name="Info.Departcity" value="<%= Html.Encode(city) %>" />
<input type="hidden" name="PagedSetting.PagedIndex" value="1" />
<p>产品名称 <input type="text" name="Info.InformationName" /> <input type="submit" value="查询" /></p>
<% } %>
<% } %>
</body>
</html>
