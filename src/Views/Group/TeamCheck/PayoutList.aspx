<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>请款记录</title></head>
<body>
<h1>请款记录</h1>
<% Html.RenderPartial("/Views/Group/TeamCheck/BalanceRows.ascx", Model); %>
<p>请款合计 <span id="payTotalPrice"><%: Model.VtResourceCheckModel.PayTotalPrice %></span></p>
</body></html>
