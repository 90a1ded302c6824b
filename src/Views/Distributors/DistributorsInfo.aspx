<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<% var d = Model.Distributor; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>同业客户详情</title></head>
<body>
<h1>同业客户详情</h1>
<p id="message"><%= Html.Encode(ViewData["Message"]) %></p>
<% if (Model.ParentDistributorList.Count > 0) { %>
<p id="parents">上级：<% foreach (var p in Model.ParentDistributorList) { %><a href="<%= Url.Action("DistributorsInfo", new { code = p.DistributorsCode }) %>"><%= Html.Encode(p.Name) %></a> / <% } %></p>
<% } %>
<table id="detail" border="1">
<tr><th>编号</th><td><%= Html.Encode(d.DistributorsCode) %></td><th>名称</th><td><%= Html.Encode(d.Name) %></td></tr>
<tr><th>性质</th><td><%= Html.Encode(d.NatureValue) %></td><th>结算方式</th><td><%= d.PayType == 2 ? "月结" : d.PayType == 1 ? "现付" : "" %></td></tr>
<tr><th>负责人</th><td><%= Html.Encode(d.ChargerName) %></td><th>电话</th><td><%= Html.Encode(d.Phone) %></td></tr>
<tr><th>地址</th><td><%= Html.Encode(d.Address) %></td><th>添加人</th><td><%= Html.Encode(d.CreateByName) %></td></tr>
<tr><th>审核状态</th><td><%= Html.Encode(d.StateName) %> <%= Html.Encode(d.AuditRemark) %></td><th>是否有效</th><td><%= Html.Encode(d.IsAvlidValue) %></td></tr>
<tr><th>黑名单</th><td><%= d.Blacklist == 2 ? "是" : "否" %></td><th>合同附件</th><td><% if (!string.IsNullOrEmpty(d.ContractPath)) { %><a id="contract" href="<%= d.ContractPath %>">下载</a><% } %></td></tr>
</table>
<p><a href="<%= Url.Action("Edit", new { code = d.DistributorsCode }) %>">修改</a>
<a href="<%= Url.Action("InitAddDistributors", new { parentId = d.OrganModel.OrganId }) %>">添加下级客户</a>
<a href="<%= Url.Action("InitAddDetail", new { parentId = d.OrganModel.OrganId, organNum = d.OrganModel.OrganNum }) %>">添加下级（明细）</a>
<a href="<%= Url.Action("SetIsAvlid", new { code = d.DistributorsCode, avlid = d.IsAvlid }) %>"><%= d.IsAvlid == 1 ? "设为无效" : "设为有效" %></a>
<a href="<%= Url.Action("SetBlacklist", new { code = d.DistributorsCode, blacklist = d.Blacklist }) %>"><%= d.Blacklist == 2 ? "移出黑名单" : "加入黑名单" %></a>
<a href="<%= Url.Action("Distributors") %>">返回列表</a></p>
<% if (Model.IsBoss != 0) { %>
<form action="<%= Url.Action("AuditDistributor") %>" method="post"><input type="hidden" name="code" value="<%= d.DistributorsCode %>" /><input type="submit" value="审核通过" /></form>
<form action="<%= Url.Action("NotAuditDistributor") %>" method="post"><input type="hidden" name="code" value="<%= d.DistributorsCode %>" />意见 <input type="text" name="value" /><input type="submit" value="审核不通过" /></form>
<% } %>
<h2>下级客户</h2>
<% Html.RenderPartial("~/Views/Distributors/DistributorsInfoDetailList.ascx", Model); %>
</body>
</html>
