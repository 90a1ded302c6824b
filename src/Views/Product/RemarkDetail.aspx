<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品备注</title></head>
<body>
<h1>产品备注：<%= Html.Encode(Model.InformationCode) %></h1>
<table id="remarks" border="1">
<tr><th>时间</th><th>类型</th><th>备注</th></tr>
<% foreach (var r in Model.InfoRemarksModels) { %>
<tr><td><%= r.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= r.RemarksType == 1 ? "审核不通过" : "下线" %></td><td><%= Html.Encode(r.Remarks) %></td></tr>
<% } %>
</table>
</body>
</html>
