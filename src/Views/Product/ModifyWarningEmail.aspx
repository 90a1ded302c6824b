<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>提醒产品人员</title></head>
<body>
<h1>提醒产品人员：<%= Html.Encode(Model.InformationName) %></h1>
<form action="<%= Url.Action("SaveProductWarningEmail", "Product") %>" method="post">
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<p>邮箱 <input type="text" name="WarningEmail" value="<%= Html.Encode(Model.WarningEmail) %>" size="60" /> <input type="submit" value="保存" /></p>
</form>
</body>
</html>
