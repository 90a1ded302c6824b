<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotRecommendQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改推荐板块</title></head>
<body>
<h1>修改推荐板块</h1>
<% var m = Model.HotRecommendModuleModel; %>
<% using (Html.BeginForm("SaveHotRecommend", "HotRecommend", FormMethod.Post)) { %>
<input type="hidden" name="HotRecommendModuleModel.RecommendModuleId" value="<%= m.RecommendModuleId %>" />
<input type="hidden" name="HotRecommendModuleModel.RecommendModuleCode" value="<%= Html.Encode(m.RecommendModuleCode) %>" />
<p>编号 <%= Html.Encode(m.RecommendModuleCode) %></p>
<p>名称 <input type="text" name="HotRecommendModuleModel.RecommendModuleName" value="<%= Html.Encode(m.RecommendModuleName) %>" /></p>
<p>说明 <input type="text" name="HotRecommendModuleModel.Remarks" value="<%= Html.Encode(m.Remarks) %>" /></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SearchHotRecommend") %>">返回列表</a></p>
<% } %>
</body>
</html>
