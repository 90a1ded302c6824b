<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.InsuranceQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>编辑游客保险</title></head>
<body>
<h1>编辑游客保险 <%= Html.Encode(Model.TramNum) %></h1>
<form action="<%= Url.Action("SearchDetail", "Insurances") %>" method="post">
<input type="hidden" name="TramNum" value="<%= Html.Encode(Model.TramNum) %>" /><input type="hidden" name="TramState" value="<%= Model.TramState %>" /><input type="hidden" name="payoutState" value="1" />
保险 <select name="SubjoinProductCode"><% foreach (var i in (List<SelectListItem>)ViewData["InitInsuranceType"]) { %><option value="<%= i.Value %>"<%= i.Value == Model.SubjoinProductCode ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select>
<input type="submit" value="筛选" />
</form>
<form action="<%= Url.Action("SaveTravellerInsurance", "Insurances") %>" method="post">
<input type="hidden" name="TramNum" value="<%= Html.Encode(Model.TramNum) %>" /><input type="hidden" name="TramState" value="<%= Model.TramState %>" />
<table id="travellers" border="1"><tr><th>订单</th><th>游客</th><th>证件号</th><th>保险</th><th>保单号</th></tr>
<% for (int n = 0; n < Model.TravellerInsuranceList.Count; n++) { var t = Model.TravellerInsuranceList[n]; %>
<tr><td><%= Html.Encode(t.OrdersCode) %><input type="hidden" name="TravellerInsuranceList[<%= n %>].TravellerId" value="<%= t.TravellerId %>" /></td><td><%= Html.Encode(t.Name) %></td><td><%= Html.Encode(t.CertifyNo) %></td>
<td><select name="TravellerInsuranceList[<%= n %>].SubjoinProductCode"><% foreach (var i in (List<SelectListItem>)ViewData["InitInsuranceType"]) { %><option value="<%= i.Value %>"<%= i.Value == t.SubjoinProductCode ? " selected" : "" %>><%= Html.Encode(i.Text) %></option><% } %></select></td>
<td><input type="text" name="TravellerInsuranceList[<%= n %>].InsuranceNo" value="<%= Html.Encode(t.InsuranceNo) %>" /></td></tr>
<% } %>
</table>
<input type="submit" value="保存" />
</form>
<p><a href="<%= Url.Action("SearchInsurance", "Insurances", new { TramState = Model.TramState }) %>">返回</a></p>
</body></html>
