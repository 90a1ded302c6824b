<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团成本</title></head>
<body>
<h1>团成本 <%: Request["code"] %></h1>
<h2>固定成本</h2>
<table id="fixed">
<tr><th>订单号</th><th>资源</th><th>供应商</th><th>成人</th><th>儿童</th><th>老人</th><th>应付</th></tr>
<% foreach (var r in Model.ResourceList) { %>
<tr><td><%: r.OrdersCode %></td><td><%: r.ResourcesName %></td><td><%: r.SupplierName %></td><td><%: r.AdultManNum %></td><td><%: r.ChildNum %></td><td><%: r.OldManNum %></td><td><%: r.TotalPayable %></td></tr>
<% } %>
</table>
<h2>加附加成本</h2>
<form method="post" action="/TeamPM/AddTeamResource">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: Request["code"] %>" />
订单号 <input name="VtResourceCheckModel.OrdersCode" value="<%: Model.ResourceList.Select(r => r.OrdersCode).FirstOrDefault() %>" />
资源编号 <input name="VtResourceCheckModel.ResourcesCode" /> 人数 <input name="VtResourceCheckModel.AdultManNum" value="1" /> 应付 <input name="VtResourceCheckModel.TotalPayable" />
<button type="submit">添加</button>
</form>
</body>
</html>
