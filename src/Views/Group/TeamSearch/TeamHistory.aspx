<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团历史</title></head>
<body>
<h1>团历史</h1>
<% Html.RenderPartial("/Views/Group/TeamSearch/SearchForm.ascx", "2"); %>
<% Html.RenderPartial("/Views/Group/TeamSearch/TeamHistoryList.ascx", Model); %>
</body>
</html>
