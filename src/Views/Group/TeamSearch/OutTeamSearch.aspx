<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>出团团查询</title></head>
<body>
<h1>出团团查询</h1>
<% Html.RenderPartial("/Views/Group/TeamSearch/SearchForm.ascx", "3"); %>
<% Html.RenderPartial("/Views/Group/TeamSearch/OutTeamList.ascx", Model); %>
</body>
</html>
