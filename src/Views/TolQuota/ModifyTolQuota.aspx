<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotTolQuotaModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品总库存</title></head>
<body>
<h1>产品总库存：<%= Html.Encode(Model.InformationNum) %></h1>
<% using (Html.BeginForm("SaveTolQuota", "TolQuota", FormMethod.Post)) { %>
<input type="hidden" name="TolQuotaId" value="<%= Model.TolQuotaId %>" />
<input type="hidden" name="TolQuotaCode" value="<%= Html.Encode(Model.TolQuotaCode) %>" />
<input type="hidden" name="InformationNum" value="<%= Html.Encode(Model.InformationNum) %>" />
<p>编号 <span id="code"><%= Html.Encode(Model.TolQuotaCode) %></span></p>
<p>总库存 <input type="text" name="TolQuotaNum" value="<%= Model.TolQuotaNum %>" /> <input type="submit" value="保存" /></p>
<% } %>
<p><a href="<%= Url.Action("DetailTolQuota", new { InformationNum = Model.InformationNum }) %>">查看</a></p>
</body>
</html>
