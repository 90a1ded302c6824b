<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OnLineLineQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>线路行程</title></head>
<body>
<h1>线路行程</h1>
<% Html.RenderPartial("/Views/Group/GuideTours/Itinerary.ascx", Model); %>
</body>
</html>
