<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团查询（产品）</title></head>
<body>
<h1>团查询（产品）</h1>
<% Html.RenderPartial("/Views/Group/TeamSearch/SearchForm.ascx", "1"); %>
<% Html.RenderPartial("/Views/Group/TeamSearch/TeamProList.ascx", Model); %>
</body>
</html>
