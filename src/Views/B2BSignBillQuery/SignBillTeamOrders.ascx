<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<% ViewData["paging"] = "TeamOrdersPaging?PagedSetting.PagedIndex"; Html.RenderPartial("~/Views/OrderManage/OrderTable.ascx", Model); %>
