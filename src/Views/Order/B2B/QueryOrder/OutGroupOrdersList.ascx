<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<div id="OutGroupEvent"><h3>出团通知</h3>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.OutGroupOrderList, new ViewDataDictionary { { "Action", Model.Action }, { "Event", "OutGroupEvent" } }); %>
</div>
