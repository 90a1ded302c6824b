<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotTopicsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改主题</title></head>
<body>
<h1>修改主题</h1>
<% var t = Model.HotTopic; %>
<% using (Html.BeginForm("UpdateHotTopic", "HotTopics", FormMethod.Post)) { %>
<input type="hidden" name="HotTopic.TopicCode" value="<%= Html.Encode(t.TopicCode) %>" />
<p>编号 <%= Html.Encode(t.TopicCode) %></p>
<p>主题名称 <input type="text" name="HotTopic.TopicName" value="<%= Html.Encode(t.TopicName) %>" /></p>
<p>说明 <textarea name="HotTopic.Description" rows="4" cols="60"><%= Html.Encode(t.Description) %></textarea></p>
<p>状态 <select name="HotTopic.IsAvlid"><option value="1">有效</option><option value="0"<%= t.IsAvlid == 0 ? " selected=\"selected\"" : "" %>>无效</option></select></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("InitHotInformationTopic", "HotInformationTopics", new { code = t.TopicCode }) %>">关联产品</a> <a href="<%= Url.Action("HotTopic") %>">返回列表</a></p>
<% } %>
</body>
</html>
