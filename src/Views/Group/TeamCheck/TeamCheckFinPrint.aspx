<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>单团核算单</title></head>
<body>
<h1>单团核算单</h1>
<% Html.RenderPartial("/Views/Group/TeamCheck/CheckHead.ascx", Model); %>
<p>制表：<%: Model.TeamCheckModel == null ? "" : Model.TeamCheckModel.CreatedByName %>　审核：<%: Model.TeamGroupModel.CheckName %>　财务：________</p>
</body></html>
