<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<div id="ProcessingEvent"><h3>待处理订单</h3>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.OrderList, new ViewDataDictionary { { "Action", Model.Action }, { "Event", "ProcessingEvent" } }); %>
</div>
