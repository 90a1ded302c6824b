<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotTopicsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加主题</title></head>
<body>
<h1>添加主题</h1>
<% using (Html.BeginForm("AddHotTopic", "HotTopics", FormMethod.Post)) { %>
<p>主题名称 <input type="text" name="HotTopic.TopicName" /></p>
<p>说明 <textarea name="HotTopic.Description" rows="4" cols="60"></textarea></p>
<p>状态 <select name="HotTopic.IsAvlid"><option value="1">有效</option><option value="0">无效</option></select></p>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("HotTopic") %>">返回列表</a></p>
<% } %>
</body>
</html>
