<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotTolQuotaModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品总库存</title></head>
<body>
<h1>产品总库存：<%= Html.Encode(Model.InformationNum) %></h1>
<p>编号 <%= Html.Encode(Model.TolQuotaCode) %></p>
<p>总库存 <span id="tolquota"><%= Model.TolQuotaNum %></span></p>
<p><a href="<%= Url.Action("ModifyTolQuota", new { InformationNum = Model.InformationNum }) %>">修改</a></p>
</body>
</html>
