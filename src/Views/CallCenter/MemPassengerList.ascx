<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.MemPassengerList; var mobile = Model.MemberModel == null ? "" : Model.MemberModel.Mobile; %>
<table id="passengers" border="1">
<tr><th>姓名</th><th>拼音</th><th>手机</th><th>证件</th><th></th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.Name) %></td><td><%= Html.Encode(item.PinYin) %></td><td><%= Html.Encode(item.Mobile) %></td><td><%= Html.Encode(item.CardNum) %></td>
<td><a href="<%= Url.Action("ToModifyMemPassenger", "CallCenter", new { pId = item.PassengerId, Mobile = mobile }) %>">修改</a>
<form action="<%= Url.Action("DeleteMem_Passenger", "CallCenter") %>" method="post" style="display:inline"><input type="hidden" name="pid" value="<%= item.PassengerId %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a class="page" href="<%= Url.Action("SearchMemPassenger", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.AccountId", Model.MemberModel == null ? "" : Model.MemberModel.AccountId }, { "MemberModel.Mobile", mobile }, { "PagedSetting.PagedIndex", i }, { "PagedSetting.PagedSize", list.PagedSize } }) %>"><%= i %></a><% } %></p>
