<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<div id="DisplsealEvent"><h3>处理中订单</h3>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.DisposalOrderList, new ViewDataDictionary { { "Action", Model.Action }, { "Event", "DisplsealEvent" } }); %>
</div>
