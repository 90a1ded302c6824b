<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<% var inv = Model.InvoiceModel ?? new BELTETRA.NewModels.Model.Vacation.VtInvoiceModel();
   var code = Model.OrderModel == null ? inv.OrdersCode : Model.OrderModel.OrdersCode; %>
<form method="post" action="/OrderManage/SaveInvoice">
<input type="hidden" name="State" value="<%= inv.Id %>" /><input type="hidden" name="InvoiceModel.Id" value="<%= inv.Id %>" />
<input type="hidden" name="InvoiceModel.OrdersCode" value="<%= Html.Encode(code) %>" />
抬头 <input type="text" name="InvoiceModel.InvoiceTitle" value="<%= Html.Encode(inv.InvoiceTitle) %>" />
内容 <input type="text" name="InvoiceModel.InvoiceContent" value="<%= Html.Encode(inv.InvoiceContent) %>" />
金额 <input type="text" name="InvoiceModel.InvoiceMoney" value="<%= inv.InvoiceMoney.ToString("0.00") %>" />
<input type="submit" value="保存发票" /></form>
<% if (inv.Id != 0) { %><form method="post" action="/OrderManage/DeleteInvoice"><input type="hidden" name="code" value="<%= Html.Encode(code) %>" /><input type="submit" value="删除发票" /></form><% } %>
