<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改合同</title></head>
<body>
<h1>修改合同</h1>
<form action="<%= Url.Action("EditContract", "Contract") %>" method="post">
<% Html.RenderPartial("~/Views/Contract/ContractFields.ascx", Model); %>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("Contract", new { type = Model.Contract.ContractType }) %>">返回合同列表</a></p>
</form>
</body>
</html>
