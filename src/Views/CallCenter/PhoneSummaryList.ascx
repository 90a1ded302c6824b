<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var list = Model.CrmPhoneSummanyList;
   var code = Model.MemberModel != null ? Model.MemberModel.MemberId.ToString() : Model.DistributorsModel != null ? Model.DistributorsModel.DistributorsCode : ""; %>
<table id="phonesummany" border="1">
<tr><th>编码</th><th>客户</th><th>主呼</th><th>开始时间</th><th>业务类型</th><th>需求</th><th>坐席</th><th></th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.SummanyCode) %></td><td><%= Html.Encode(item.CustomerName) %></td><td><%= Html.Encode(item.LordsCall) %></td>
<td><%= item.StartTime == null ? "" : item.StartTime.Value.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(item.strBusinessTypeName) %></td>
<td><%= Html.Encode(item.Request) %></td><td><%= Html.Encode(item.StaffName) %></td>
<td><a href="<%= Url.Action("GetPhoneSummanyBySummanyCode", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "CrmPhoneSummany.SummanyCode", item.SummanyCode } }) %>">查看</a></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a class="page" href="<%= Url.Action("SearchPhoneSummany", "CallCenter", new System.Web.Routing.RouteValueDictionary { { "Query.MemberId", code }, { "PagedSetting.PagedIndex", i }, { "PagedSetting.PagedSize", list.PagedSize } }) %>"><%= i %></a><% } %></p>
