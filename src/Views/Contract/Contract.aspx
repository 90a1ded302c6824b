<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<% var type = Request["type"] ?? Request["Contract.ContractType"] ?? "1";
   var who = type == "1" ? "供应商" : "客户"; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= who %>合同</title></head>
<body>
<h1><%= who %>合同</h1>
<% using (Html.BeginForm("QueryContract", "Contract", FormMethod.Post)) { %>
<input type="hidden" name="Contract.ContractType" value="<%= Html.Encode(type) %>" />
<p>合同名称 <input type="text" name="Contract.ContractName" />
<%= who %>编号 <input type="text" name="Contract.DistributorsCode" />
状态 <select name="Contract.State"><option value="2">全部</option><option value="0">有效</option><option value="1">无效</option></select>
<input type="submit" value="查询" /></p>
<% } %>
<form action="<%= Url.Action("InitAddContract") %>" method="get"><p><%= who %>编号 <input type="text" name="code" />
<input type="hidden" name="type" value="<%= Html.Encode(type) %>" /> <input type="submit" value="添加合同" /></p></form>
<% Html.RenderPartial("~/Views/Contract/ContractList.ascx", Model); %>
<form action="<%= Url.Action("IsRepeat") %>" method="post"><p>合同名称是否已存在 <input type="text" name="value" /> <input type="submit" value="检查" /></p></form>
<form action="<%= Url.Action("GetContractPath") %>" method="post"><p><%= who %>有效合同附件地址 <input type="text" name="code" /> <input type="submit" value="查询" /></p></form>
</body>
</html>
