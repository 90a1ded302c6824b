<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.CrmSupplierLinkManModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改联系人</title></head>
<body>
<h1>修改联系人</h1>
<form action="<%= Url.Action("Update", "CrmSupplierLinkMan") %>" method="post">
<% Html.RenderPartial("~/Views/CrmSupplierLinkMan/UpdateFields.ascx", Model); %>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SupplierLinkMan") %>">返回联系人列表</a></p>
</form>
</body>
</html>
