<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员咨询</title></head>
<body>
<h1>会员咨询</h1>
<% using (Html.BeginForm("GetCrmMemberConsult", "CrmMember", FormMethod.Get)) { %>
<p>回复状态 <%= Html.DropDownList("CrmMemberConsultInfo.State", (IEnumerable<SelectListItem>)ViewData["ConsultState"]) %>
线路类型 <%= Html.DropDownList("CrmMemberConsultInfo.LineType", (IEnumerable<SelectListItem>)ViewData["CrmLineType"]) %>
会员姓名 <%= Html.TextBox("CrmMemberConsultInfo.MemName") %>
标题 <%= Html.TextBox("CrmMemberConsultInfo.Title") %>
<input type="submit" value="查询" /></p>
<% } %>
<% Html.RenderPartial("~/Views/CrmMember/CrmMemberConsultList.ascx", Model); %>
</body>
</html>
