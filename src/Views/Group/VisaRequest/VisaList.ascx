<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<table id="visas">
<tr><th>成本编号</th><th>订单号</th><th>资源</th><th>供应商</th><th>成人/老人/儿童</th><th>应付</th><th>结算</th><th>扣减</th><th>请款</th><th>操作</th></tr>
<% foreach (var c in Model.ResourceListTicket) {
   var q = "teamCode=" + Url.Encode(c.TeamNum) + "&resourceCode=" + Url.Encode(c.ResourcesCode);
   var pay = q + "&totalPrice=" + c.TotalPrice + "&totalPocket=" + c.TotalPocket + "&resourceCheckCode=" + Url.Encode(c.ResourceCheckCode); %>
<tr><td><%: c.ResourceCheckCode %></td><td><%: c.OrdersCode %></td><td><%: c.ResourcesName %></td><td><%: c.SupplierName %></td><td><%: c.AdultManNum %>/<%: c.OldManNum %>/<%: c.ChildNum %></td>
<td><%: c.TotalPayable %></td><td><%: c.TotalPrice %></td><td><%: c.TotalPocket %></td><td><%: c.IsGetMoney == 2 ? "已请款" : "未请款" %></td>
<td><a href="/VisaPay/ModifyVisaPay?<%: pay %>">请款</a>
<a href="/VisaPay/VisaPayModify?<%: pay %>">按订单请款</a>
<a href="/VisaPay/SearchVisaOrder?<%: q %>">订单</a>
<a href="/VisaPay/ModifyVisaCost?<%: q %>">成本调整</a>
<a href="/VisaPay/FastModify?<%: q %>">加急签</a></td></tr>
<% } %>
</table>
