<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<% var list = Model.ContractList;
   var search = Model.Contract ?? new BELTETRA.NewModels.Model.Vacation.CommContractModel { State = 2 };
   var type = search.ContractType != 0 ? search.ContractType.ToString() : (Request["type"] ?? "1"); %>
<% if (ViewData["message"] != null) { %><p class="message"><%= Html.Encode(ViewData["message"]) %></p><% } %>
<table id="list" border="1">
<tr><th>编号</th><th>合同名称</th><th><%= type == "1" ? "供应商" : "客户" %></th><th>开始日期</th><th>结束日期</th><th>状态</th><th>附件</th><th>操作</th></tr>
<% foreach (var item in list) { %>
<tr>
<td><%= Html.Encode(item.ContractCode) %></td>
<td><%= Html.Encode(item.ContractName) %></td>
<td><%= Html.Encode(item.DistributorsName) %>（<%= Html.Encode(item.DistributorsCode) %>）</td>
<td><%= item.StartDate.ToString("yyyy-MM-dd") %></td>
<td><%= item.EndDate.ToString("yyyy-MM-dd") %></td>
<td><%= item.State == 0 ? "有效" : "无效" %></td>
<td><% if (!string.IsNullOrEmpty(item.ContractPath)) { %><a href="<%= Html.Encode(item.ContractPath) %>">下载</a><% } %></td>
<td><a href="<%= Url.Action("Edit", "Contract", new { code = item.ContractCode }) %>">修改</a>
<form action="<%= Url.Action("SetState", "Contract") %>" method="post" style="display:inline">
<input type="hidden" name="code" value="<%= Html.Encode(item.ContractCode) %>" />
<input type="hidden" name="state" value="<%= item.State %>" />
<input type="submit" value="<%= item.State == 0 ? "设为无效" : "设为有效" %>" /></form>
<a href="<%= Url.Action("DownLoad", "Contract", new { code = item.DistributorsCode }) %>">下载有效合同</a></td>
</tr>
<% } %>
</table>
<p>共 <%= list.TotalCount %> 条，第 <%= list.PagedIndex %>/<%= list.PageCount %> 页
<% for (int i = 1; i <= list.PageCount; i++) { %>
<a href="<%= Url.Action("Paging", "Contract") %>?PagedSetting.PagedIndex=<%= i %>&amp;Contract.ContractType=<%= type %>&amp;Contract.State=<%= search.State %>&amp;Contract.ContractName=<%= Url.Encode(search.ContractName) %>&amp;Contract.DistributorsCode=<%= Url.Encode(search.DistributorsCode) %>"><%= i %></a>
<% } %>
<a href="<%= Url.Action("Contract", "Contract", new { type }) %>">返回合同列表</a></p>
