<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotRecommendQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加推荐板块</title></head>
<body>
<h1>添加推荐板块</h1>
<% using (Html.BeginForm("SaveHotRecommend", "HotRecommend", FormMethod.Post)) { %>
<p>名称 <input type="text" name="HotRecommendModuleModel.RecommendModuleName" /></p>
<p>说明 <input type="text" name="HotRecommendModuleModel.Remarks" /></p>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("SearchHotRecommend") %>">返回列表</a></p>
<% } %>
</body>
</html>
