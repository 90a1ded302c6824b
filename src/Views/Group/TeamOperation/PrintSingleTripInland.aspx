<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>国内游单程劵</title></head>
<body onload="window.print()">
<h1>国内游单程劵</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/Voucher.ascx", Model); %>

</body>
</html>
