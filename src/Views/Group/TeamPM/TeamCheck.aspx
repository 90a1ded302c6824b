<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>单团核算审核</title></head>
<body>
<h1>单团核算审核</h1>
<% Html.RenderPartial("/Views/Group/TeamCheck/CheckHead.ascx", Model); %>
<% if (Model.TeamGroupModel.ApprovalStatus == 1) { if (Model.IsCheck) { ViewData["States"] = new[] { 2, 3 }; Html.RenderPartial("/Views/Group/TeamCheck/StateForm.ascx", Model); } else { %><p id="noCheck">毛利为负，须由产品总监审核</p><% } } %>
</body></html>
