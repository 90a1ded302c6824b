<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CrmSupplierLinkManQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加联系人</title></head>
<body>
<h1>添加联系人</h1>
<% Html.RenderPartial("~/Views/CrmSupplierLinkMan/AddSupplierLinkManFields.ascx", Model); %>
<p><a href="<%= Url.Action("SupplierLinkMan") %>">返回联系人列表</a></p>
</body>
</html>
