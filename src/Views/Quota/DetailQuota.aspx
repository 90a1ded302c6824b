<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<% var p = Model.ProductModel ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存查看</title></head>
<body>
<h1>库存查看：<%= Html.Encode(p.InformationName) %>（<%= Html.Encode(Model.InformationCode) %>）</h1>
<p><a href="<%= Url.Action("DetailChannels", "Channels", new { InformationNum = Model.InformationCode }) %>">渠道及各渠道库存</a>
<a href="<%= Url.Action("DetailTolQuota", "TolQuota", new { InformationNum = Model.InformationCode }) %>">总库存</a></p>
</body>
</html>
