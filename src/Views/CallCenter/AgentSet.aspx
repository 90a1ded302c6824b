<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>坐席设置</title></head>
<body>
<h1>坐席设置</h1>
<form action="<%= Url.Action("EmployeeQuery") %>" method="get">
<p>工号 <input type="text" name="Employee.Code" /> 姓名 <input type="text" name="Employee.Name" /> <input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("EmployeeList", Model); %>
</body>
</html>
