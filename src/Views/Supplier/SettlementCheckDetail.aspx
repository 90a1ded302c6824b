<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>应付款项（请款）</title></head>
<body>
<% var o = Model.OrderModel; %>
<h1>应付款项（请款）</h1>
<% if (o == null) { %><p>没有这条资源审核。</p><% } else { %>
<p>订单：<%= Html.Encode(o.OrdersCode) %>　资源：<%= Html.Encode(o.ResourcesName) %>　供应商：<%= Html.Encode(o.SupplierName) %>　应付：<%= o.TotalPayable.ToString("0.00") %>　汇率：<%= o.Exchange_rate %>　<%= o.IsGetMoney == 2 ? "已请款" : "未请款" %></p>
<form action="<%= Url.Action("ResourceBalance", "Supplier") %>" method="post">
<input type="hidden" name="OrderModel.OrdersCode" value="<%= Html.Encode(o.OrdersCode) %>" />
<input type="hidden" name="OrderModel.ResourceCheckCode" value="<%= Html.Encode(o.ResourceCheckCode) %>" />
<input type="hidden" name="OrderModel.ResourcesCode" value="<%= Html.Encode(o.ResourcesCode) %>" />
<input type="hidden" name="OrderModel.SupplierCode" value="<%= Html.Encode(o.SupplierCode) %>" />
<input type="hidden" name="OrderModel.SupplierName" value="<%= Html.Encode(o.SupplierName) %>" />
<input type="hidden" name="OrderModel.Exchange_rate" value="<%= o.Exchange_rate %>" />
结算方式 <select name="FinanceInOutMode"><% foreach (var d in (IList<BELTETRA.Core.Tools.SysDictionary>)ViewData["FinanceInOutMode"]) { %><option value="<%= d.Key %>"><%= Html.Encode(d.Value) %></option><% } %></select>
金额 <input type="text" name="Money" value="<%= o.TotalPayable.ToString("0.00") %>" />
<input type="submit" value="提交" />
</form>
<% } %>
<p><a href="<%= Url.Action("SettlementCheck", "Supplier", new { code = o != null ? o.OrdersCode : Request.QueryString["code"] }) %>">返回结算审核</a></p>
</body></html>
