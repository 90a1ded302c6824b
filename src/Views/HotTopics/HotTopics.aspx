<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotTopicsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>热门主题</title></head>
<body>
<h1>热门主题</h1>
<% if (ViewData["Message"] != null) { %><p class="message"><%= Html.Encode(ViewData["Message"]) %></p><% } %>
<% using (Html.BeginForm("QueryHotTopicList", "HotTopics", FormMethod.Post)) { %>
<p>主题名称 <input type="text" name="HotTopic.TopicName" />
状态 <select name="HotTopic.IsAvlid"><option value="3">全部</option><option value="1">有效</option><option value="0">无效</option></select>
<input type="submit" value="查询" /> <a href="<%= Url.Action("InitAddHotTopic") %>">添加主题</a></p>
<% } %>
<% Html.RenderPartial("~/Views/HotTopics/HotTopicsList.ascx", Model); %>
</body>
</html>
