<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>余款账单</title></head>
<body onload="window.print()">
<h1>余款账单</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/Voucher.ascx", Model); %>
<p>请于 <%: Model.PayTime.ToString("yyyy-MM-dd") %> 前付清余款 <%: Model.Debt %> 元。</p>
</body>
</html>
