<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<% var list = Model.InfoList;
   var search = Model.Info ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel();
   var kind = Model.CurrentProductState;
   var paging = kind == 1 ? "SearchPendingProduct" : kind == 2 ? "SearchProductManagement" : kind == 3 ? "SearchHandledProduct" : "Paging";
   Func<string, string, string, string> button = (action, text, code) =>
       "<form action=\"" + Url.Action(action, "ProductManagement") + "\" method=\"post\" style=\"display:inline\">" +
       "<input type=\"hidden\" name=\"InformationCode\" value=\"" + Html.Encode(code) + "\" />" +
       "<input type=\"hidden\" name=\"InformationCodeS\" value=\"" + Html.Encode(search.InformationCode) + "\" />" +
       "<input type=\"hidden\" name=\"InformationName\" value=\"" + Html.Encode(search.InformationName) + "\" />" +
       "<input type=\"hidden\" name=\"State\" value=\"" + search.State + "\" />" +
       "<input type=\"submit\" value=\"" + text + "\" /></form> "; %>
<form action="<%= Url.Action(paging, "ProductManagement") %>" method="post">
<p>编号 <input type="text" name="Info.InformationCode" value="<%= Html.Encode(search.InformationCode) %>" />
名称 <input type="text" name="Info.InformationName" value="<%= Html.Encode(search.InformationName) %>" />
状态 <select name="Info.State"><option value="0">全部</option>
<% foreach (var d in new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("HotInfoState")) { %><option value="<%= d.Key %>"<%= d.Key == search.State.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(d.Value) %></option><% } %>
</select> <input type="submit" value="查询" /></p>
</form>
<table id="list" border="1">
<tr><th>编号</th><th>名称</th><th>类型</th><th>出发城市</th><th>状态</th><th>录入人</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.InformationCode) %></td>
<td><%= Html.Encode(item.InformationName) %></td>
<td><%= item.TypeValue == null ? "" : Html.Encode(item.TypeValue.Value) %></td>
<td><%= item.DepartcityValue == null ? "" : Html.Encode(item.DepartcityValue.Value) %></td>
<td><%= item.StateValue == null ? item.State.ToString() : Html.Encode(item.StateValue.Value) %></td>
<td><%= Html.Encode(item.CreateByName) %></td>
<td><a href="<%= Url.Action("ShowTabDetailProduct", "Product", new { InformationCode = item.InformationCode }) %>">详细</a>
<a href="<%= Url.Action("ShowTabModifyProduct", "Product", new { InformationCode = item.InformationCode }) %>">维护</a>
<% if (kind == 1) { %>
<%= button("AuditProduct", "审核通过", item.InformationCode) %>
<a href="<%= Url.Action("AddNoPassRemark", "Product", new { InformationCode = item.InformationCode }) %>">审核不通过</a>
<% } else if (kind == 2) { %>
<%= button("SubmitAudit", "提交审核", item.InformationCode) %>
<%= button("CopyProduct", "复制", item.InformationCode) %>
<%= button("DeleteProduct", "删除", item.InformationCode) %>
<a href="<%= Url.Action("AddOffLineRemark", "Product", new { InformationCode = item.InformationCode }) %>">下线</a>
<% } else if (kind == 3) { %>
<%= button("SetProductOnLine", "上线", item.InformationCode) %>
<%= button("CopyProductH", "复制", item.InformationCode) %>
<% } %>
</td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action(paging, "ProductManagement") %>?PagedSetting.PagedIndex=<%= i %>&amp;Info.InformationCode=<%= Url.Encode(search.InformationCode) %>&amp;Info.InformationName=<%= Url.Encode(search.InformationName) %>&amp;Info.State=<%= search.State %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("ProductManagement", "ProductManagement") %>">返回产品管理</a></p>
