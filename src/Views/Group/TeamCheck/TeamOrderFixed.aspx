<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>固定成本</title></head>
<body>
<h1>固定成本</h1>
<% Html.RenderPartial("/Views/Group/TeamCheck/CostRows.ascx", Model.ResourceList); %>
<p>代收：<%: Model.TeamGroupModel.IsGathering == 1 ? "是" : "否" %></p>
</body></html>
