<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<% var d = Model.DeliveryModel ?? new BELTETRA.NewModels.Model.Vacation.VtDeliveryModel();
   var code = Model.OrderModel == null ? d.OrdersCode : Model.OrderModel.OrdersCode; %>
<form method="post" action="/OrderManage/SevaDelivery">
<input type="hidden" name="State" value="<%= d.Id %>" /><input type="hidden" name="DeliveryModel.Id" value="<%= d.Id %>" />
<input type="hidden" name="DeliveryModel.OrdersCode" value="<%= Html.Encode(code) %>" />
收件人 <input type="text" name="DeliveryModel.Consignee" value="<%= Html.Encode(d.Consignee) %>" />
手机 <input type="text" name="DeliveryModel.Mobile" value="<%= Html.Encode(d.Mobile) %>" />
地址 <input type="text" name="DeliveryModel.Address" value="<%= Html.Encode(d.Address) %>" />
<input type="submit" value="保存配送" /></form>
<% if (d.Id != 0) { %><form method="post" action="/OrderManage/DeleteDelivery"><input type="hidden" name="DeliveryModel.Id" value="<%= d.Id %>" /><input type="hidden" name="DeliveryModel.OrdersCode" value="<%= Html.Encode(code) %>" /><input type="submit" value="删除配送" /></form><% } %>
