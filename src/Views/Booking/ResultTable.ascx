<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<% var list = Model.HotInformationList;
   var links = (string[])ViewData["DetailLinks"];
   var h = Model.HotInformation ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel();
   var query = "HotInformation.InformationName=" + Url.Encode(h.InformationName) + "&HotInformation.Departcity=" + Url.Encode(h.Departcity) + "&HotInformation.Type=" + h.Type
       + "&HotInformation.ProductType=" + h.ProductType + "&HotInformation.TopicsTags=" + Url.Encode(h.TopicsTags) + "&TravelWhat=" + Model.TravelWhat + "&TravelSort=" + Model.TravelSort; %>
<div id="result">
<table border="1">
<tr><th>产品编号</th><th>线路名称</th><th>目的地</th><th>产品类型</th><th>线路类型</th><th>天数</th><th>最低价</th><th>查看次数</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr><td><%= Html.Encode(item.InformationCode) %></td><td><%= Html.Encode(item.InformationName) %></td><td><%= item.DepartcityValue == null ? "" : Html.Encode(item.DepartcityValue.Value) %></td>
<td><%= item.TypeValue == null ? "" : Html.Encode(item.TypeValue.Value) %></td><td><%= item.LineClassValue == null ? "" : Html.Encode(item.LineClassValue.Value) %></td>
<td><%= item.TravelDays %></td><td><%= item.MinPrice == null ? "无余位" : item.MinPrice.Value.ToString("0.00") %></td><td><%= item.Attention %></td>
<td><% for (int i = 0; i < links.Length; i += 2) { %><a href="<%= Url.Action(links[i]) %>?line_id=<%= Url.Encode(item.InformationCode) %>"><%= links[i + 1] %></a> <% } %></td></tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% if (list.PageCount > 1) for (int p = 1; p <= list.PageCount; p++) { %> <a href="<%= Url.Action((string)ViewData["SearchAction"]) %>?PagedSetting.PagedIndex=<%= p %>&amp;<%= query.Replace("&", "&amp;") %>"><%= p %></a><% } %></p>
</div>
