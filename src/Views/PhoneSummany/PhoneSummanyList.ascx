<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PhoneSummanyQModel>" %>
<% var list = Model.PhoneSummanyList; %>
<table id="phonesummany" border="1">
<tr><th>编码</th><th>客户</th><th>类别</th><th>主呼</th><th>被呼</th><th>开始时间</th><th>时长</th><th>业务类型</th><th>需求</th><th>坐席</th><th></th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.SummanyCode) %></td><td><%= Html.Encode(item.CustomerName) %></td><td><%= Html.Encode(item.TypeName) %></td><td><%= Html.Encode(item.LordsCall) %></td><td><%= Html.Encode(item.CalledNumber) %></td>
<td><%= item.StartTime == null ? "" : item.StartTime.Value.ToString("yyyy-MM-dd HH:mm") %></td><td><%= item.TalkTime %></td><td><%= Html.Encode(item.strBusinessTypeName) %></td>
<td><%= Html.Encode(item.Request) %></td><td><%= Html.Encode(item.StaffName) %></td>
<td><a href="<%= Url.Action("GetPhoneSummanyBySummanyCode", new System.Web.Routing.RouteValueDictionary { { "PhoneSummany.SummanyCode", item.SummanyCode }, { "phonePageId", list.PagedIndex } }) %>">查看</a> <a href="<%= Url.Action("jPlayer", new { Title = item.SummanyCode }) %>">录音</a></td></tr>
<% } %>
</table>
<% var query = new System.Web.Routing.RouteValueDictionary();
   foreach (string key in Request.QueryString.Keys) if (key != null && key.StartsWith("PhoneSummany.")) query[key] = Request.QueryString[key]; %>
<p>共 <%= list.TotalCount %> 条<% for (int i = 1; i <= list.PageCount; i++) { query["PagedSetting.PagedIndex"] = i; %> <a href="<%= Url.Action("SearchPhoneSummany", query) %>"><%= i %></a><% } %></p>
