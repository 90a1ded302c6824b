<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加供应商</title></head>
<body>
<h1>添加供应商</h1>
<% using (Html.BeginForm("AddSupplier", "CrmSupplier", FormMethod.Post)) { %>
<p>供应商名称 <input type="text" name="Supplier.SupplierName" /></p>
<p>类型 <select name="Supplier.SupplierType">
<% foreach (var item in (List<SelectListItem>)ViewData["SupplierType"]) { %><option value="<%= item.Value %>"><%= Html.Encode(item.Text) %></option><% } %>
</select></p>
<p>电话 <input type="text" name="Supplier.Phone" placeholder="输入格式：021-00000000" /></p>
<p>传真 <input type="text" name="Supplier.Fax" placeholder="输入格式：021-00000000" /></p>
<p>地址 <input type="text" name="Supplier.Address" /></p>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("InitSupplier") %>">返回列表</a></p>
<% } %>
<form action="<%= Url.Action("IsSupplierNameExists") %>" method="post"><p>名称是否已存在 <input type="text" name="value" /> <input type="submit" value="检查" /></p></form>
</body>
</html>
