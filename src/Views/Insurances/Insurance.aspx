<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.InsuranceQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>保险管理</title></head>
<body>
<h1>保险管理</h1>
<form action="<%= Url.Action("SearchInsurance", "Insurances") %>" method="post">
团号 <input type="text" name="TramNum" value="<%= Html.Encode(Model.TramNum) %>" />
成团状态 <select name="TramState"><% foreach (var i in (List<SelectListItem>)ViewData["TramStateList"]) { %><option value="<%= i.Value %>"<%= i.Value == Model.TramState.ToString() ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="hidden" name="PagedSetting.PagedIndex" value="1" /><input type="hidden" name="PagedSetting.PagedSize" value="10" />
<input type="submit" value="查询" />
</form>
<div id="teamList"><% Html.RenderPartial("InsuranceList", Model); %></div>
</body></html>
