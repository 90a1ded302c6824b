<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>坐席状态</title></head>
<body>
<h1>坐席状态</h1>
<% Html.RenderPartial("~/Views/CallCenter/AgentList.ascx", Model); %>
</body>
</html>
