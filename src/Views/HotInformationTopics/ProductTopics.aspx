<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationTopicsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>主题关联产品</title></head>
<body>
<% var t = Model.Topic; %>
<h1>主题关联产品：<%= Html.Encode(t.TopicName) %></h1>
<h2>已关联的产品</h2>
<table id="related" border="1">
<tr><th>产品编号</th><th>产品名称</th><th>出发城市</th></tr>
<% foreach (var item in Model.RelatedList) { %>
<tr><td><%= Html.Encode(item.InformationCode) %></td><td><%= Html.Encode(item.InformationName) %></td><td><%= item.DepartcityValue == null ? "" : Html.Encode(item.DepartcityValue.Value) %></td></tr>
<% } %>
</table>
<h2>查询产品</h2>
<% using (Html.BeginForm("QueryProduct", "HotInformationTopics", FormMethod.Post)) { %>
<input type="hidden" name="PtModel.TopicsCode" value="<%= Html.Encode(Model.PtModel.TopicsCode) %>" />
<p>产品名称 <input type="text" name="Info.InformationName" /> <input type="submit" value="查询" /></p>
<% } %>
<p><a href="<%= Url.Action("HotTopic", "HotTopics") %>">返回热门主题</a></p>
</body>
</html>
