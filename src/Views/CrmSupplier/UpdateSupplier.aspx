<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改供应商</title></head>
<body>
<h1>修改供应商</h1>
<% var s = Model.Supplier; %>
<% using (Html.BeginForm("UpdateSupplier", "CrmSupplier", FormMethod.Post)) { %>
<input type="hidden" name="Supplier.SupplierCode" value="<%= Html.Encode(s.SupplierCode) %>" />
<p>编号 <%= Html.Encode(s.SupplierCode) %></p>
<p>供应商名称 <input type="text" name="Supplier.SupplierName" value="<%= Html.Encode(s.SupplierName) %>" /></p>
<p>类型 <select name="Supplier.SupplierType">
<% foreach (var item in (List<SelectListItem>)ViewData["SupplierType"]) { %><option value="<%= item.Value %>"<%= item.Value == s.SupplierType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select></p>
<p>电话 <input type="text" name="Supplier.Phone" value="<%= Html.Encode(s.Phone) %>" /></p>
<p>传真 <input type="text" name="Supplier.Fax" value="<%= Html.Encode(s.Fax) %>" /></p>
<p>地址 <input type="text" name="Supplier.Address" value="<%= Html.Encode(s.Address) %>" /></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SupplierInfo", new { code = s.SupplierCode, detailTab = "0" }) %>">详细</a> <a href="<%= Url.Action("InitSupplier") %>">返回列表</a></p>
<% } %>
</body>
</html>
