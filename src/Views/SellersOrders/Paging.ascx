<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.DistributorsOrdersQModel>" %>
<% ViewData["PagingAction"] = "Paging"; Html.RenderPartial("~/Views/DistributorsOrders/OrdersTable.ascx", Model); %>
