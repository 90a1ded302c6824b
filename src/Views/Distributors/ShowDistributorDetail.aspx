<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<% var d = Model.Distributor; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>客户信息</title></head>
<body>
<h1>客户信息（只读）</h1>
<% if (Model.ParentDistributorList.Count > 0) { %>
<p id="parents">上级：<% foreach (var p in Model.ParentDistributorList) { %><a href="<%= Url.Action("ShowDistributorDetail", new { code = p.DistributorsCode, channeltype = p.Channel }) %>"><%= Html.Encode(p.Name) %></a> / <% } %></p>
<% } %>
<table id="detail" border="1">
<tr><th>编号</th><td><%= Html.Encode(d.DistributorsCode) %></td><th>名称</th><td><%= Html.Encode(d.Name) %></td></tr>
<tr><th>渠道</th><td><%= d.Channel == 1 ? "同业" : d.Channel == 2 ? "大客户" : d.Channel == 3 ? "门店" : "" %></td><th>结算方式</th><td><%= d.PayType == 2 ? "月结" : d.PayType == 1 ? "现付" : "" %></td></tr>
<% if (d.Channel == 2) { %>
<tr><th>行业性质</th><td><%= Html.Encode(d.IndustryNatureValue) %></td><th>客户来源</th><td><%= Html.Encode(d.ClientSourceValue) %></td></tr>
<% } else { %>
<tr><th>性质</th><td colspan="3"><%= Html.Encode(d.NatureValue) %></td></tr>
<% } %>
<tr><th>负责人</th><td><%= Html.Encode(d.ChargerName) %></td><th>电话</th><td><%= Html.Encode(d.Phone) %></td></tr>
<tr><th>地址</th><td><%= Html.Encode(d.Address) %></td><th>添加人</th><td><%= Html.Encode(d.CreateByName) %></td></tr>
<tr><th>审核状态</th><td><%= Html.Encode(d.StateName) %> <%= Html.Encode(d.AuditRemark) %></td><th>是否有效</th><td><%= Html.Encode(d.IsAvlidValue) %></td></tr>
<tr><th>黑名单</th><td><%= d.Blacklist == 2 ? "是" : "否" %></td><th>合同附件</th><td><% if (!string.IsNullOrEmpty(d.ContractPath)) { %><a href="<%= d.ContractPath %>">下载</a><% } %></td></tr>
</table>
<h2>下级客户</h2>
<table id="children" border="1">
<tr><th>编号</th><th>名称</th><th>审核状态</th><th>是否有效</th></tr>
<% foreach (var item in Model.DistributorList) { %>
<tr><td><%= Html.Encode(item.DistributorsCode) %></td>
<td><a href="<%= Url.Action("ShowDistributorDetail", new { code = item.DistributorsCode, channeltype = item.Channel }) %>"><%= Html.Encode(item.Name) %></a></td>
<td><%= Html.Encode(item.StateName) %></td><td><%= Html.Encode(item.IsAvlidValue) %></td></tr>
<% } %>
</table>
<p><a href="<%= Url.Action("InitDistributorInfo") %>">返回</a></p>
</body>
</html>
