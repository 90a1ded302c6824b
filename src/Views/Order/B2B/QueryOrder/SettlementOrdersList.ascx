<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<div id="SettlementEvent"><h3>取消与退款待处理</h3>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.SettlementOrderList, new ViewDataDictionary { { "Action", Model.Action }, { "Event", "SettlementEvent" } }); %>
</div>
