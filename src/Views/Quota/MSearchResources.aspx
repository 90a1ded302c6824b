<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.ResourceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存资源</title></head>
<body>
<h1>库存资源：<%= Html.Encode(Model.QuotaCode) %></h1>
<form action="<%= Url.Action("MSearchResourcesList") %>" method="get">
<input type="hidden" name="QuotaCode" value="<%= Html.Encode(Model.QuotaCode) %>" /><input type="hidden" name="IsValid" value="2" />
<p>资源名称 <input type="text" name="HotResources.ResourcesName" /> <input type="submit" value="查询" /></p>
</form>
<p><a href="<%= Url.Action("MSearchQuotaResources", new { QuotaCode = Model.QuotaCode }) %>">已有资源</a></p>
</body>
</html>
