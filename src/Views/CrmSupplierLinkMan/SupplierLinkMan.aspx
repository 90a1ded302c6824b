<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CrmSupplierLinkManQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>供应商联系人</title></head>
<body>
<h1>供应商联系人</h1>
<% using (Html.BeginForm("QueryList", "CrmSupplierLinkMan", FormMethod.Post)) { %>
<p>供应商编号 <input type="text" name="SupplierLinkMan.SupplierCode" />
供应商名称 <input type="text" name="SupplierLinkMan.SupplierName" />
姓名 <input type="text" name="SupplierLinkMan.LinkManName" />
类型 <%= Html.DropDownList("SupplierLinkMan.LinkManType", (List<SelectListItem>)ViewData["LinkManType"]) %>
<input type="submit" value="查询" /> <a href="<%= Url.Action("InitAddSupplierLinkMan") %>">添加联系人</a></p>
<% } %>
<% Html.RenderPartial("~/Views/CrmSupplierLinkMan/SupplierLinkManList.ascx", Model); %>
</body>
</html>
