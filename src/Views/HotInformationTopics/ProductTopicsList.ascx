<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotInformationTopicsQModel>" %>
<% var list = Model.InformationList;
   var topic = Model.PtModel.TopicsCode;
   var info = Model.Info ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel(); %>
<table id="infos" border="1">
<tr><th>产品编号</th><th>产品名称</th><th>出发城市</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.InformationCode) %></td>
<td><%= Html.Encode(item.InformationName) %></td>
<td><%= item.DepartcityValue == null ? "" : Html.Encode(item.DepartcityValue.Value) %></td>
<td><form action="<%= Url.Action("Related", "HotInformationTopics") %>" method="post">
<input type="hidden" name="code" value="<%= Html.Encode(item.InformationCode) %>$" />
<input type="hidden" name="topicsCode" value="<%= Html.Encode(topic) %>" />
<input type="submit" value="关联" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("Paging", "HotInformationTopics") %>?PagedSetting.PagedIndex=<%= i %>&amp;PtModel.TopicsCode=<%= Url.Encode(topic) %>&amp;Info.InformationName=<%= Url.Encode(info.InformationName) %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("InitHotInformationTopic", "HotInformationTopics", new { code = topic }) %>">返回主题关联产品</a></p>
