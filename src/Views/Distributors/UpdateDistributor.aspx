<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.CrmDistributorsModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改同业客户</title></head>
<body>
<h1>修改同业客户 <%= Html.Encode(Model.DistributorsCode) %></h1>
<form action="<%= Url.Action("Update") %>" method="post" enctype="multipart/form-data">
<%= Html.Hidden("DistributorsCode", Model.DistributorsCode) %>
<p>名称 <%= Html.TextBox("Name", Model.Name) %></p>
<p>性质 <%= Html.DropDownList("Nature", new SelectList((List<SelectListItem>)ViewData["Nature"], "Value", "Text", Model.Nature)) %></p>
<p>结算方式 <%= Html.DropDownList("PayType", new SelectList((List<SelectListItem>)ViewData["PayType"], "Value", "Text", Model.PayType)) %></p>
<p>负责人 <%= Html.TextBox("ChargerName", Model.ChargerName) %> 电话 <%= Html.TextBox("Phone", Model.Phone) %></p>
<p>地址 <%= Html.TextBox("Address", Model.Address) %></p>
<p>合同附件 <% if (!string.IsNullOrEmpty(Model.ContractPath)) { %><a href="<%= Model.ContractPath %>">当前附件</a><% } %> <input type="file" name="fileUpload" /></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("DistributorsInfo", new { code = Model.DistributorsCode }) %>">返回</a></p>
</form>
</body>
</html>
