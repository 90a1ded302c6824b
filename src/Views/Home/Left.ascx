<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<ul id="menu">
<% foreach (var function in BELTETRA.Core.Web.GlobalContext.Current.LoginUserFunctions.Where(f => f.IsMenu)) { %>
<li><a href="<%= Url.Content("~" + function.Url) %>" target="main"><%= Html.Encode(function.Name) %></a></li>
<% } %>
</ul>
<% Html.RenderPartial("~/Views/CallCenter/AgentList.ascx", Model); %>
