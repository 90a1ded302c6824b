<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>同业资源操作</title></head>
<body>
<h1>同业资源操作</h1>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/ProcessingOrdersList.ascx", Model); %>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/InGroupOrdersList.ascx", Model); %>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/OutGroupOrdersList.ascx", Model); %>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/SettlementOrdersList.ascx", Model); %>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/DisposalOrder.ascx", Model); %>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/CompleteOrder.ascx", Model); %>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Query.ascx", Model); %>
</body>
</html>
