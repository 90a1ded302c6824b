<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>单团核算（财务审核）</title></head>
<body>
<h1>单团核算（财务审核）</h1>
<% Html.RenderPartial("/Views/Group/TeamCheck/CheckHead.ascx", Model); %>
<p><a href="/TeamCheck/TeamCheckByFinancePrint?code=<%: Url.Encode(Model.TeamGroupModel.TramNum) %>">打印</a></p>
<% if (Model.TeamGroupModel.ApprovalStatus == 2) { ViewData["States"] = new[] { 3, 4 }; Html.RenderPartial("/Views/Group/TeamCheck/StateForm.ascx", Model); } %>
</body></html>
