<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改供应商合同</title></head>
<body>
<h1>修改供应商合同</h1>
<form action="<%= Url.Action("EditSupplierContract", "Contract") %>" method="post">
<% Html.RenderPartial("~/Views/Contract/ContractFields.ascx", Model); %>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SupplierInfo", "CrmSupplier", new { code = Model.Contract.DistributorsCode, detailTab = "1" }) %>">返回供应商</a></p>
</form>
</body>
</html>
