<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.InvoiceQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>发票信息</title></head>
<body>
<h1>订单 <%= Html.Encode(Model.OrderCode) %> 发票信息</h1>
<p>可开票金额 <span id="fpMoney"><%= ((decimal)ViewData["FPMoney"]).ToString("0.00") %></span></p>
<% var open = Model.InvoiceList.Where(a => a.IsOpenBill == 1).ToList();
   var pending = Model.InvoiceList.Where(a => a.IsOpenBill != 1).ToList();
   var action = Url.Action("AddInvoiceMessage", "B2CInvoice", new { code = Model.OrderCode }); %>
<table id="opened" border="1">
<tr><th>抬头</th><th>开票内容</th><th>金额</th><th>状态</th></tr>
<% foreach (var item in open) { %><tr><td><%= Html.Encode(item.DetailTitle) %></td><td><%= Html.Encode(item.DetailItem) %></td><td><%= item.Amount.ToString("0.00") %></td><td>已开票</td></tr><% } %>
</table>
<% if (pending.Count > 0) { %>
<h2>修改未开票明细</h2>
<form action="<%= action %>" method="post">
<table id="pending" border="1">
<tr><th>抬头</th><th>开票内容</th><th>金额</th></tr>
<% for (int i = 0; i < pending.Count; i++) { %>
<tr><td><input type="text" name="txttitle<%= i + 1 %>" value="<%= Html.Encode(pending[i].DetailTitle) %>" /></td><td><input type="text" name="txtContent<%= i + 1 %>" value="<%= Html.Encode(pending[i].DetailItem) %>" /></td><td><input type="text" name="txtMoney<%= i + 1 %>" value="<%= pending[i].Amount.ToString("0.00") %>" /></td></tr>
<% } %>
</table>
<p><input type="submit" value="保存" /></p>
</form>
<% } %>
<h2>新增开票明细</h2>
<form action="<%= action %>" method="post">
<% for (int i = 0; i < pending.Count; i++) { %>
<input type="hidden" name="txttitle<%= i + 1 %>" value="<%= Html.Encode(pending[i].DetailTitle) %>" /><input type="hidden" name="txtContent<%= i + 1 %>" value="<%= Html.Encode(pending[i].DetailItem) %>" /><input type="hidden" name="txtMoney<%= i + 1 %>" value="<%= pending[i].Amount.ToString("0.00") %>" />
<% } %>
<p>抬头 <input type="text" name="txttitle<%= pending.Count + 1 %>" /> 开票内容 <input type="text" name="txtContent<%= pending.Count + 1 %>" /> 金额 <input type="text" name="txtMoney<%= pending.Count + 1 %>" />
<input type="submit" value="添加" /></p>
</form>
</body>
</html>
