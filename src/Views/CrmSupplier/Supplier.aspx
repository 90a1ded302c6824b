<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>供应商管理</title></head>
<body>
<h1>供应商管理</h1>
<% if (ViewData["Message"] != null) { %><p class="message"><%= Html.Encode(ViewData["Message"]) %></p><% } %>
<% using (Html.BeginForm("QuerySupplierList", "CrmSupplier", FormMethod.Post)) { %>
<p>供应商名称 <input type="text" name="Supplier.SupplierName" />
类型 <select name="Supplier.SupplierType"><option value="0">全部</option>
<% foreach (var item in (List<SelectListItem>)ViewData["SupplierType"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %>
</select>
状态 <select name="Supplier.IsAvlid"><option value="4">全部</option><option value="0">有效</option><option value="1">无效</option><option value="2">未签合同</option><option value="3">无有效合同</option></select>
<input type="submit" value="查询" /> <a href="<%= Url.Action("InitAddSupplier") %>">添加供应商</a></p>
<% } %>
<% Html.RenderPartial("~/Views/CrmSupplier/SupplierList.ascx", Model); %>
<h2>查询工具</h2>
<form action="<%= Url.Action("QuerySupplierNameList") %>" method="post"><p>名称联想 <input type="text" name="name" /> <input type="submit" value="联想" /></p></form>
<form action="<%= Url.Action("QuerySupplierDiv") %>" method="post"><p>按编号或名称选择 <input type="text" name="key" /> <input type="submit" value="查找" /></p></form>
<form action="<%= Url.Action("QuerySupplierName") %>" method="post"><p>按编号取名称 <input type="text" name="value" /> <input type="submit" value="取名称" /></p></form>
<form action="<%= Url.Action("IsSupplierNameExists") %>" method="post"><p>名称是否已存在 <input type="text" name="value" /> <input type="submit" value="检查" /></p></form>
</body>
</html>
