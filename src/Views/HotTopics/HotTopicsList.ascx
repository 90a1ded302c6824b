<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotTopicsQModel>" %>
<% var list = Model.HotTopicList;
   var action = (string)ViewContext.RouteData.Values["action"];
   var searched = action == "QueryHotTopicList" || action == "Paging";
   var search = searched && Model.HotTopic != null ? Model.HotTopic : new BELTETRA.NewModels.Model.Vacation.HotTopicsModel { IsAvlid = 3 }; %>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>说明</th><th>状态</th><th>添加时间</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.TopicCode) %></td>
<td><%= Html.Encode(item.TopicName) %></td>
<td><%= Html.Encode(item.Description) %></td>
<td><%= item.IsAvlid == 0 ? "无效" : "有效" %></td>
<td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td>
<td><a href="<%= Url.Action("EditByCode", "HotTopics", new { code = item.TopicCode }) %>">修改</a>
<a href="<%= Url.Action("InitHotInformationTopic", "HotInformationTopics", new { code = item.TopicCode }) %>">关联产品</a>
<form action="<%= Url.Action("EditIsAvlid", "HotTopics") %>" method="post" style="display:inline">
<input type="hidden" name="code" value="<%= Html.Encode(item.TopicCode) %>" />
<input type="hidden" name="isAvlid" value="<%= item.IsAvlid == 0 ? 1 : 0 %>" />
<input type="submit" value="<%= item.IsAvlid == 0 ? "设为有效" : "设为无效" %>" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("Paging", "HotTopics") %>?PagedSetting.PagedIndex=<%= i %>&amp;HotTopic.TopicName=<%= Url.Encode(search.TopicName) %>&amp;HotTopic.IsAvlid=<%= search.IsAvlid %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("HotTopic", "HotTopics") %>">返回热门主题</a></p>
