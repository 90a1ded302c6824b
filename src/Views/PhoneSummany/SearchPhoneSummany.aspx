<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PhoneSummanyQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>电话小结</title></head>
<body>
<h1>电话小结</h1>
<% foreach (var action in new[] { "SearchPhoneSummany", "ExportExcel" }) { %>
<form action="<%= Url.Action(action) %>" method="get">
<p>客户姓名 <input type="text" name="PhoneSummany.CustomerName" value="<%= Html.Encode(Request.QueryString["PhoneSummany.CustomerName"]) %>" />
主呼电话 <input type="text" name="PhoneSummany.LordsCall" value="<%= Html.Encode(Request.QueryString["PhoneSummany.LordsCall"]) %>" />
坐席 <input type="text" name="PhoneSummany.StaffName" value="<%= Html.Encode(Request.QueryString["PhoneSummany.StaffName"]) %>" />
类别 <select name="PhoneSummany.Type"><option value="">--请选择--</option><% foreach (var item in (List<SelectListItem>)ViewData["TypeName"]) { %><option value="<%= item.Value %>"<%= item.Value == Request.QueryString["PhoneSummany.Type"] ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %></select>
业务类型 <select name="PhoneSummany.BusinessType"><option value="">--请选择--</option><% foreach (var item in (List<SelectListItem>)ViewData["BusinessTypeCall"]) { %><option value="<%= item.Value %>"<%= item.Value == Request.QueryString["PhoneSummany.BusinessType"] ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %></select>
<input type="submit" value="<%= action == "ExportExcel" ? "导出 Excel" : "查询" %>" /></p>
</form>
<% } %>
<% Html.RenderPartial("PhoneSummanyList", Model); %>
</body>
</html>
