<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<% Html.RenderPartial("/Views/Order/CommonHtmlControl/QueryOrder/OrderTable.ascx", Model, new ViewDataDictionary(Model) { { "List", Model.SettlementOrderList }, { "Page", "SettlementOrderSetPage" } }); %>
