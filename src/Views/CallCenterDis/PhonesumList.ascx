<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<% var list = ViewData["phonesumlist"] as BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.CrmPhoneSummanyModel> ?? new BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.CrmPhoneSummanyModel>();
   var code = list.Count > 0 ? list[0].CustomerNum : Request["DistributorsCode"]; %>
<table id="phonesummany" border="1">
<tr><th>编码</th><th>客户</th><th>主呼</th><th>开始时间</th><th>业务类型</th><th>需求</th><th>坐席</th><th></th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.SummanyCode) %></td><td><%= Html.Encode(item.CustomerName) %></td><td><%= Html.Encode(item.LordsCall) %></td>
<td><%= item.StartTime == null ? "" : item.StartTime.Value.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(item.strBusinessTypeName) %></td>
<td><%= Html.Encode(item.Request) %></td><td><%= Html.Encode(item.StaffName) %></td>
<td><a href="<%= Url.Action("GetPhoneSummanyBySummanyCode", "CallCenterDis", new System.Web.Routing.RouteValueDictionary { { "PhoneSummany.SummanyCode", item.SummanyCode }, { "phonePageId", list.PagedIndex } }) %>">查看</a></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { %> <a href="<%= Url.Action("PhoneSumPage", "CallCenterDis", new { DistributorsCode = code, pageIndex = i, pageSize = list.PagedSize, phonePageId = i }) %>"><%= i %></a><% } %></p>
