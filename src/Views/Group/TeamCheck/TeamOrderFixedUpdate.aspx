<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>修改固定成本</title></head>
<body>
<h1>修改固定成本</h1>
<% foreach (var c in Model.ResourceList) { %>
<form action="/TeamCheck/UpdateResourceFix" method="post">
<input type="hidden" name="VtResourceCheckModel.ResourceCheckCode" value="<%: c.ResourceCheckCode %>" /><input type="hidden" name="VtResourceCheckModel.TeamNum" value="<%: c.TeamNum %>" />
<%: c.ResourceCheckCode %> <%: c.OrdersCode %> <%: c.ResourcesName %> 应付 <%: c.TotalPayable %>
结算总额 <input type="text" name="VtResourceCheckModel.TotalPrice" value="<%: c.TotalPrice %>" /> 扣减 <input type="text" name="VtResourceCheckModel.TotalPocket" value="<%: c.TotalPocket %>" />
<input type="submit" value="保存" />
</form>
<% } %>
</body></html>
