<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OnLineLineQModel>" %>
<% Html.RenderPartial("/Views/Group/GuideTours/Itinerary.ascx", Model); %>
