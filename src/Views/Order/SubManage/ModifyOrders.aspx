<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.SubOrdersQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>附加产品</title></head>
<body>
<h1>附加产品</h1>
<% Func<string, string> options = key => string.Join("", ((List<SelectListItem>)ViewData[key]).Select(i => "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == (Request[key == "SubOrdersTypeName" ? "XmlKey" : "Deparmentcode"] ?? "") ? " selected=\"selected\"" : "") + ">" + Html.Encode(i.Text) + "</option>")); %>
<form action="<%= Url.Action("SearchSubOrder", "SubOrders") %>" method="get">
<p>名称 <input type="text" name="SubOrdersName" value="<%= Html.Encode(Request["SubOrdersName"]) %>" />
类别 <select name="XmlKey"><%= options("SubOrdersTypeName") %></select>
部门 <select name="Deparmentcode"><%= options("DepartmentName") %></select>
是否有效 <select name="IsValid"><option value="">全部</option><option value="1"<%= Request["IsValid"] == "1" ? " selected=\"selected\"" : "" %>>有效</option><option value="0"<%= Request["IsValid"] == "0" ? " selected=\"selected\"" : "" %>>无效</option></select>
<input type="submit" value="查询" /></p>
</form>
<p><a href="<%= Url.Action("Init", "SubOrders") %>">添加附加产品</a> <a href="<%= Url.Action("SubOrderCountIndex", "SubOrders", new { type = 0 }) %>">附加产品统计</a></p>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>类别</th><th>部门</th><th>是否组合跳票</th><th>是否有效</th><th>操作</th></tr>
<% foreach (var item in Model.SubOrdersList) { %>
<tr>
<td><%= Html.Encode(item.SubOrdersDetailCode) %></td>
<td><%= Html.Encode(item.SubOrdersName) %></td>
<td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("AdditionalProductType", item.XmlKey.ToString()).Value) %></td>
<td><%= Html.Encode(item.DepartmentName) %></td>
<td><%= item.TramState == 1 ? "是" : "否" %></td>
<td><%= item.IsValid == 1 ? "有效" : "无效" %></td>
<td><a href="<%= Url.Action("Init", "SubOrders", new { Edit = item.SubOrdersDetailCode }) %>">修改</a>
<a href="<%= Url.Action("IsValid", "SubOrders", new { SubOrdersDetailCode = item.SubOrdersDetailCode, IsValid = item.IsValid == 1 ? 0 : 1 }) %>"><%= item.IsValid == 1 ? "设为无效" : "设为有效" %></a></td>
</tr>
<% } %>
</table>
</body>
</html>
