<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.MemPointEventList; %>
<table id="points" border="1">
<tr><th>时间</th><th>类别</th><th>来源</th><th>积分</th><th>备注</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= item.CreatedDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= item.EventType == 1 ? "增加" : "扣减" %></td><td><%= Html.Encode(item.EventSourceName) %></td><td><%= item.Points %></td><td><%= Html.Encode(item.Remark) %></td></tr>
<% } %>
</table>
<p><a class="page" href="<%= Url.Action("GetMemPointEventList", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.AccountId", Model.MemberModel == null ? "" : Model.MemberModel.AccountId } }) %>">积分明细</a>
共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a class="page" href="<%= Url.Action("GetMemPointEventList", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.AccountId", Model.MemberModel == null ? "" : Model.MemberModel.AccountId }, { "PagedSetting.PagedIndex", i } }) %>"><%= i %></a><% } %></p>
