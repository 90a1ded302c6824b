<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotInformationRemarksModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>审核不通过</title></head>
<body>
<h1>审核不通过：<%= Html.Encode(Model.InformationCode) %></h1>
<form action="<%= Url.Action("SaveProductNoPassRemarks", "Product") %>" method="post">
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<p>备注 <textarea name="Remarks" rows="4" cols="60"></textarea> <input type="submit" value="保存备注" /></p>
</form>
<form action="<%= Url.Action("TestProduct", "ProductManagement") %>" method="post">
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<p><input type="submit" value="审核不通过" /></p>
</form>
</body>
</html>
