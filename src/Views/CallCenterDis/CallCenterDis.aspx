<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% var d = (BELTETRA.NewModels.Model.Vacation.CrmDistributorsModel)ViewData["DistributorsModel"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分销商来电</title></head>
<body>
<h1>分销商来电</h1>
<form action="<%= Url.Action("Query") %>" method="get">
<input type="hidden" name="pageIndex" value="1" /><input type="hidden" name="pageSize" value="5" />
<p>客户编号 <input type="text" name="DistributorsCode" value="<%= Html.Encode(d.DistributorsCode) %>" /> 手机 <input type="text" name="MobilePhone" value="<%= Html.Encode(d.MobilePhone) %>" />
电话 <input type="text" name="TelPhone" value="<%= Html.Encode(d.TelPhone) %>" /> 机构 <input type="text" name="OrganName" /> 员工 Id <input type="text" name="employeeID" />
<input type="submit" value="查询" /></p>
</form>
<% if (d.DistributorsCode == null) { %>
<p id="notfound">没有找到来电客户</p>
<% } else { %>
<table id="distributor" border="1">
<tr><th>客户编号</th><td><%= Html.Encode(d.DistributorsCode) %></td><th>名称</th><td><%= Html.Encode(d.Name) %></td></tr>
<tr><th>机构</th><td><%= Html.Encode(d.OrganName) %></td><th>联系电话</th><td><%= Html.Encode(d.Phone) %></td></tr>
<tr><th>负责人</th><td><%= Html.Encode(d.ChargerName) %></td><th>添加人</th><td><%= Html.Encode(d.CreateByName) %></td></tr>
<tr><th>审核状态</th><td><%= Html.Encode(d.StateName) %></td><th>是否有效</th><td><%= Html.Encode(d.IsAvlidValue) %></td></tr>
<tr><th>地址</th><td colspan="3"><%= Html.Encode(d.ProvinceName) %><%= Html.Encode(d.CityName) %><%= Html.Encode(d.AreaName) %><%= Html.Encode(d.Address) %></td></tr>
</table>
<p><a href="<%= Url.Action("ModifyPhoneSummary", "CallCenter") %>">添加电话小结</a></p>
<h2>订单</h2>
<% Html.RenderPartial("OrderList"); %>
<h2>电话小结</h2>
<% Html.RenderPartial("PhonesumList"); %>
<% } %>
<form action="<%= Url.Action("QueryOrgan") %>" method="post"><p>查机构 <input type="text" name="key" /> <input type="submit" value="查询" /></p></form>
<form action="<%= Url.Action("QueryEmployee") %>" method="post"><p>查员工 <input type="text" name="key" /> <input type="submit" value="查询" /></p></form>
</body>
</html>
