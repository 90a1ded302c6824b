<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>成团通知书</title></head>
<body onload="window.print()">
<h1>成团通知书</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/Voucher.ascx", Model); %>
<p>您预订的线路已成团，请按时出发。</p>
</body>
</html>
