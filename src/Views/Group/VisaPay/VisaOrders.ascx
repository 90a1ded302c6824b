<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var c = Model.VtResourceCheckModel; if (c == null) { %>
<p id="missing">没有此资源。</p>
<% } else { %>
<table id="resource">
<tr><th>团号</th><td><%: c.TeamNum %></td><th>资源</th><td><%: c.ResourcesCode %> <%: c.ResourcesName %></td></tr>
<tr><th>供应商</th><td><%: c.SupplierName %></td><th>待付请款</th><td id="payTotal"><%: c.PayTotalPrice %></td></tr>
</table>
<h2>请款记录</h2>
<% Html.RenderPartial("~/Views/Group/VisaRequest/VisaPayList.ascx", Model); %>
<h2>订单</h2>
<table id="orders">
<tr><th>订单号</th><th>联系人</th><th>成人/老人/儿童</th><th>签证成本</th><th>请款</th></tr>
<% foreach (var o in Model.OrdersList) { %>
<tr><td><%: o.OrdersCode %></td><td><%: o.LinkManName %></td><td><%: o.AdultNum %>/<%: o.OldNum %>/<%: o.ChildNum %></td><td><%: o.TotalPayable %></td>
<td><% if (o.IsGetMoney == 2) { %>已请款<% } else { %><form action="/VisaPay/VisaPay" method="post">
<input type="hidden" name="ResourceBalance.OrdersCode" value="<%: o.OrdersCode %>" /><input type="hidden" name="ResourceBalance.ResourceCode" value="<%: c.ResourcesCode %>" />
<input type="hidden" name="ResourceBalance.ExchangeRate" value="<%: Model.ResourceBalance.ExchangeRate %>" />
<input type="text" name="ResourceBalance.DrawMoney" value="<%: o.TotalPayable %>" />
<select name="ResourceBalance.BalanceType"><% foreach (var item in (List<SelectListItem>)ViewData["FinanceInOutMode"]) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
<input type="submit" value="请款" /></form><% } %></td></tr>
<% } %>
</table>
<p><a href="/VisaPay/FastModify?teamCode=<%: Url.Encode(c.TeamNum) %>&amp;resourceCode=<%: Url.Encode(c.ResourcesCode) %>">加急签</a>
<a href="/VisaPay/SeachVisa?teamCode=<%: Url.Encode(c.TeamNum) %>">返回签证请款</a></p>
<% } %>
