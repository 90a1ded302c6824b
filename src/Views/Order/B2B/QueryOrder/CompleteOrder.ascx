<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<div id="CompleteEvent"><h3>已处理订单</h3>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.CompleteOrderList, new ViewDataDictionary { { "Action", Model.Action }, { "Event", "CompleteEvent" } }); %>
</div>
