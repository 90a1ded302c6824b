<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<string[]>" %>
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Request["InformationCode"]) %>" />
<input type="hidden" name="ChannelsCode" value="<%= Html.Encode(Request["ChannelsCode"]) %>" />
<% foreach (var s in Model) { %><input type="hidden" name="SelResources" value="<%= Html.Encode(s) %>" /><% } %>
