<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var r = Model.ResourcesModel; var teamCode = Request["teamCode"]; var resourceCode = Request["resourceCode"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>加急签</title></head>
<body>
<h1>加急签 <%: teamCode %></h1>
<form action="/VisaPay/SearchResourceBycode" method="get">
<input type="hidden" name="teamCode" value="<%: teamCode %>" /><input type="hidden" name="resourceCode" value="<%: resourceCode %>" />
<p>签证资源 <select name="code"><% foreach (var item in (List<SelectListItem>)ViewData["ResourcesNameList"]) { %><option value="<%: item.Value %>"<%= r != null && item.Value == r.ResourcesCode ? " selected=\"selected\"" : "" %>><%: item.Text %></option><% } %></select>
<input type="submit" value="选择" /></p>
</form>
<% if (r != null && !string.IsNullOrEmpty(r.ResourcesCode)) { %>
<table id="resource">
<tr><th>资源</th><td><%: r.ResourcesCode %> <%: r.ResourcesName %></td><th>供应商</th><td><%: r.SupplierName %></td></tr>
<tr><th>币种</th><td><%: r.CurrencyName == null ? "" : r.CurrencyName.Value %></td><th>底价</th><td><%: r.ReservePrice %></td></tr>
</table>
<form action="/VisaPay/AddTeamResource" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: teamCode %>" /><input type="hidden" name="VtResourceCheckModel.TeamNum" value="<%: teamCode %>" />
<input type="hidden" name="VtResourceCheckModel.ResourcesCodeOld" value="<%: resourceCode %>" /><input type="hidden" name="VtResourceCheckModel.ResourcesCode" value="<%: r.ResourcesCode %>" />
<p>订单号（逗号分隔，空为全团） <input type="text" name="VtResourceCheckModel.OrdersCode" />
单价 <input type="text" name="VtResourceCheckModel.TotalPayable" value="<%: Model.VtResourceCheckModel == null ? r.ReservePrice : Model.VtResourceCheckModel.TotalPayable %>" />
<input type="submit" value="添加" /></p>
</form>
<% } %>
</body>
</html>
