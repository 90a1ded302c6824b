<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotRecommendQModel>" %>
<% var list = Model.InfoList;
   var code = Model.HotRecommendModuleModel.RecommendModuleCode;
   var info = Model.Info ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel();
   var added = Model.HotProductRecommendList; %>
<table id="infos" border="1">
<tr><th>产品编号</th><th>产品名称</th><th>出发城市</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.InformationCode) %></td>
<td><%= Html.Encode(item.InformationName) %></td>
<td><%= item.DepartcityValue == null ? "" : Html.Encode(item.DepartcityValue.Value) %></td>
<td><% if (added.Any(p => p.ProductCode == item.InformationCode)) { %>已在板块<% } else { %><form action="<%= Url.Action("SaveHotProductRecommend", "HotRecommend") %>" method="post">
<input type="hidden" name="chkOp" value="<%= Html.Encode(item.InformationCode) %>|" />
<input type="hidden" name="code" value="<%= Html.Encode(code) %>" />
<input type="hidden" name="departcityValue" value="<%= Html.Encode(info.Departcity) %>" />
<input type="hidden" name="count" value="<%= added.Count %>" />
<input type="submit" value="添加到板块" /></form><% } %></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("Paging", "HotRecommend") %>?PagedSetting.PagedIndex=<%= i %>&amp;HotRecommendModuleModel.RecommendModuleCode=<%= Url.Encode(code) %>&amp;Info.Departcity=<%= Url.Encode(info.Departcity) %>&amp;Info.InformationName=<%= Url.Encode(info.InformationName) %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("SearchHotProductRecommend", "HotRecommend", new { code = code, departcityValue = info.Departcity }) %>">返回板块产品</a></p>
