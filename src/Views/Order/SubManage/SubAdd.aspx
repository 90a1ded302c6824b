<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.SubOrdersQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>附加产品</title></head>
<body>
<% var edit = Request["Edit"];
   Func<string, string, string> options = (key, value) => string.Join("", ((List<SelectListItem>)ViewData[key]).Select(i => "<option value=\"" + Html.Encode(i.Value) + "\"" + (i.Value == value ? " selected=\"selected\"" : "") + ">" + Html.Encode(i.Text) + "</option>")); %>
<h1><%= string.IsNullOrEmpty(edit) ? "添加附加产品" : "修改附加产品" %></h1>
<form action="<%= Url.Action("Save", "SubOrders") %>" method="post">
<input type="hidden" name="Edit" value="<%= Html.Encode(edit) %>" />
<input type="hidden" name="SubOrdersDetailCode" value="<%= Html.Encode(Model.SubOrdersDetailCode) %>" />
<p>附加产品名称 <input type="text" name="SubOrdersName" value="<%= Html.Encode(Model.SubOrdersName) %>" /></p>
<p>类别 <select name="XmlKey"><%= options("SubOrdersTypeName", Model.XmlKey == null ? "" : Model.XmlKey.ToString()) %></select></p>
<p>部门 <select name="Deparmentcode"><%= options("DepartmentName", Model.Deparmentcode ?? "") %></select></p>
<p>是否组合跳票 <select name="TramState"><%= options("TramState", (Model.TramState ?? 0).ToString()) %></select></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SubOrderIndex", "SubOrders") %>">返回列表</a></p>
</form>
<form action="<%= Url.Action("Check", "SubOrders") %>" method="post"><p>名称是否已存在 <input type="text" name="SubOrdersName" /> <input type="submit" value="检查" /></p></form>
</body>
</html>
