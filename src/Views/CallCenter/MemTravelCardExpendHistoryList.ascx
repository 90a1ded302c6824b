<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.MemTravelCardExpendHistoryList; %>
<table id="travelcard" border="1">
<tr><th>时间</th><th>产品</th><th>金额</th><th>余额</th><th>备注</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= item.ExpendDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(item.ProductTypeName) %></td><td><%= item.UsedCardPrice.ToString("0.00") %></td><td><%= string.Format("{0:0.00}", item.AccountBalance) %></td><td><%= Html.Encode(item.Remark) %></td></tr>
<% } %>
</table>
<p><a class="page" href="<%= Url.Action("GetMemTravelCardExpendHistoryList", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.AccountId", Model.MemberModel == null ? "" : Model.MemberModel.AccountId } }) %>">旅游卡明细</a>
共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a class="page" href="<%= Url.Action("GetMemTravelCardExpendHistoryList", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.AccountId", Model.MemberModel == null ? "" : Model.MemberModel.AccountId }, { "PagedSetting.PagedIndex", i } }) %>"><%= i %></a><% } %></p>
