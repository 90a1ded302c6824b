<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotRecommendQModel>" %>
<% var list = Model.HotProductRecommendList;
   var code = Model.HotRecommendModuleModel.RecommendModuleCode;
   var city = Request["departcityValue"]; %>
<table id="products" border="1">
<tr><th>位置</th><th>产品编号</th><th>产品名称</th><th>出发城市</th><th>操作</th></tr>
<% for (int i = 0; i < list.Count; i++) { var item = list[i]; %>
<tr>
<td><%= item.LocationIndex %></td>
<td><%= Html.Encode(item.ProductCode) %></td>
<td><%= Html.Encode(item.InformationName) %></td>
<td><%= Html.Encode(item.DepartcityValue) %></td>
<td>
<% foreach (var judge in new[] { "up", "down" }) { if ((judge == "up" && i == 0) || (judge == "down" && i == list.Count - 1)) continue; %>
<form action="<%= Url.Action("MoveHotProductRecommend", "HotRecommend") %>" method="post" style="display:inline">
<input type="hidden" name="recommendModuleCode" value="<%= Html.Encode(code) %>" />
<input type="hidden" name="locationIndex" value="<%= item.LocationIndex %>" />
<input type="hidden" name="judge" value="<%= judge %>" />
<input type="hidden" name="id" value="<%= item.Id %>" />
<input type="hidden" name="departcityValue" value="<%= Html.Encode(city) %>" />
<input type="submit" value="<%= judge == "up" ? "上移" : "下移" %>" /></form>
<% } %>
<form action="<%= Url.Action("DeleteHotProductRecommend", "HotRecommend") %>" method="post" style="display:inline">
<input type="hidden" name="id" value="<%= item.Id %>" />
<input type="hidden" name="recommendModuleCode" value="<%= Html.Encode(code) %>" />
<input type="hidden" name="locationIndex" value="<%= item.LocationIndex %>" />
<input type="hidden" name="departcityValue" value="<%= Html.Encode(city) %>" />
<input type="submit" value="删除" /></form></td>
</tr>
<% } %>
</table>
<p>共 <%= list.Count %> 个产品 <a href="<%= Url.Action("SearchHotProductRecommend", "HotRecommend", new { code = code, departcityValue = city }) %>">返回板块产品</a></p>
