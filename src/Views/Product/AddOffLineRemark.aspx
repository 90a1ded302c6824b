<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationRemarksModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>下线</title></head>
<body>
<h1>产品下线：<%= Html.Encode(Model.InformationCode) %></h1>
<form action="<%= Url.Action("SaveProductOffLineRemarks", "Product") %>" method="post">
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<p>备注 <textarea name="Remarks" rows="4" cols="60"></textarea> <input type="submit" value="保存备注" /></p>
</form>
<form action="<%= Url.Action("SetProductDownLine", "ProductManagement") %>" method="post">
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<p><input type="submit" value="下线" /></p>
</form>
</body>
</html>
