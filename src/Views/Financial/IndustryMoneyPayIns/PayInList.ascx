<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %><% Html.RenderPartial("~/Views/Financial/PayInBatch/PayInList.ascx", Model); %>
