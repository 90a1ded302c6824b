<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>添加非固定成本</title></head>
<body>
<h1>添加非固定成本</h1>
<% var r = Model.ResourcesModel; var type = r == null ? 0 : r.ResourcesType; %>
<form action="/TeamCheck/SearchResourceBycode" method="get">
<input type="hidden" name="type" value="<%: type %>" /><input type="hidden" name="teamCode" value="<%: Request["teamCode"] %>" />
资源 <select name="code"><% foreach (var i in (List<SelectListItem>)ViewData["ResourcesNameList"]) { %><option value="<%: i.Value %>"<%= r != null && i.Value == r.ResourcesCode ? " selected" : "" %>><%: i.Text %></option><% } %></select>
<input type="submit" value="选择" />
</form>
<% if (r != null && r.ResourcesCode != null) { %>
<table id="resource" border="1"><tr><th>资源编号</th><td id="resourcesCode"><%: r.ResourcesCode %></td><th>资源</th><td><%: r.ResourcesName %></td></tr>
<tr><th>供应商</th><td><%: r.SupplierName %></td><th>币种</th><td><%: r.CurrencyName == null ? "" : r.CurrencyName.Value %></td></tr>
<tr><th>应付（成人底价）</th><td id="totalPayable"><%: Model.VtResourceCheckModel == null ? 0 : Model.VtResourceCheckModel.TotalPayable %></td><th>尚可支付小费</th><td><%: r.TopTips %></td></tr></table>
<p><a href="/TeamCheck/ModifyTeamCheck?code=<%: Url.Encode(Request["teamCode"]) %>">回单团核算添加</a></p>
<% } %>
</body></html>
