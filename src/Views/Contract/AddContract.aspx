<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加合同</title></head>
<body>
<h1>添加合同</h1>
<% if (ViewData["message"] != null) { %><p class="message"><%= Html.Encode(ViewData["message"]) %></p><% } %>
<form action="<%= Url.Action("AddContract", "Contract") %>" method="post" enctype="multipart/form-data">
<% Html.RenderPartial("~/Views/Contract/ContractFields.ascx", Model); %>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("Contract", new { type = Model.Contract.ContractType }) %>">返回合同列表</a></p>
</form>
<form action="<%= Url.Action("IsRepeat") %>" method="post"><p>合同名称是否已存在 <input type="text" name="value" /> <input type="submit" value="检查" /></p></form>
</body>
</html>
