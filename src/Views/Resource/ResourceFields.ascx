<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotResourcesModel>" %>
<% var r = Model; %>
<p>资源名称 <input type="text" name="HotResources.ResourcesName" value="<%= Html.Encode(r.ResourcesName) %>" /></p>
<p>资源类型 <select name="HotResources.ResourcesType">
<% foreach (var item in (List<SelectListItem>)ViewData["ResourcesType"]) { %><option value="<%= item.Value %>"<%= item.Value == r.ResourcesType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select>
固定资源 <select name="HotResources.IsFixed"><option value="1"<%= r.IsFixed == 1 ? " selected=\"selected\"" : "" %>>是</option><option value="2"<%= r.IsFixed != 1 ? " selected=\"selected\"" : "" %>>否</option></select></p>
<p>币种 <select name="HotResources.CurrencyType">
<% foreach (var item in (List<SelectListItem>)ViewData["CurrencyType"]) { %><option value="<%= item.Value %>"<%= item.Value == r.CurrencyType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select>
汇率 <input type="text" name="HotResources.Exchange_rate" value="<%= r.Exchange_rate.ToString("0.####") %>" /></p>
<p>成人底价 <input type="text" name="HotResources.ReservePrice" value="<%= r.ReservePrice.ToString("0.00") %>" />
儿童价 <input type="text" name="HotResources.ChildrenPrice" value="<%= r.ChildrenPrice.HasValue ? r.ChildrenPrice.Value.ToString("0.00") : "" %>" />
老人价 <input type="text" name="HotResources.OldManPrice" value="<%= r.OldManPrice.HasValue ? r.OldManPrice.Value.ToString("0.00") : "" %>" />
订金 <input type="text" name="HotResources.Deposit" value="<%= r.Deposit.HasValue ? r.Deposit.Value.ToString("0.00") : "" %>" /></p>
