<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<div id="InGroupEvent"><h3>出团确认书</h3>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.InGroupOrderList, new ViewDataDictionary { { "Action", Model.Action }, { "Event", "InGroupEvent" } }); %>
</div>
