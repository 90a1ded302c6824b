<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %><% Html.RenderPartial("~/Views/Financial/PayInBatch/DetailPayIn.ascx", Model); %>
