<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.SubOrdersQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>附加产品统计</title></head>
<body>
<h1>附加产品统计</h1>
<% Func<string, string> options = key => string.Join("", ((List<SelectListItem>)ViewData[key]).Select(i => "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == (Request[key == "SubOrdersTypeName" ? "XmlKey" : "Deparmentcode"] ?? "") ? " selected=\"selected\"" : "") + ">" + Html.Encode(i.Text) + "</option>"));
   var filter = "<p>附加产品名称 <input type=\"text\" name=\"SubOrdersName\" value=\"" + Html.Encode(Request["SubOrdersName"]) + "\" /> 类别 <select name=\"XmlKey\">" + options("SubOrdersTypeName")
       + "</select> 部门 <select name=\"Deparmentcode\">" + options("DepartmentName") + "</select> 订单号 <input type=\"text\" name=\"OrderCode\" value=\"" + Html.Encode(Request["OrderCode"]) + "\" />"; %>
<form action="<%= Url.Action("SubOrderCountIndex", "SubOrders") %>" method="get">
<input type="hidden" name="type" value="0" />
<%= filter %> <input type="submit" value="统计" /></p>
</form>
<form action="<%= Url.Action("ExportReceivablesDataToExcel", "SubOrders") %>" method="post">
<%= filter %> <input type="submit" value="导出" /></p>
</form>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/SubOdersCount.ascx", Model); %>
</body>
</html>
