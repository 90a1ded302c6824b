<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>批量修改固定成本</title></head>
<body>
<h1>批量修改固定成本</h1>
<% var c = Model.VtResourceCheckModel; if (c != null) { %>
<form action="/TeamCheck/UpdateResourceFixBatch" method="post">
<input type="hidden" name="VtResourceCheckModel.ResourceCheckCode" value="<%: c.ResourceCheckCode %>" /><input type="hidden" name="VtResourceCheckModel.TeamNum" value="<%: c.TeamNum %>" />
<%: c.ResourcesName %>（<%: Model.ResourceList.Count %> 项）结算总额 <input type="text" name="VtResourceCheckModel.TotalPrice" value="<%: c.TotalPrice %>" /> 扣减 <input type="text" name="VtResourceCheckModel.TotalPocket" value="<%: c.TotalPocket %>" />
<input type="submit" value="保存" />
</form>
<% } %>
</body></html>
