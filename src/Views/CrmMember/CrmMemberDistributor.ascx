<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<% var d = Model.CrmDistributorsInfo; %>
<meta charset="utf-8" />
<div id="distributor">
<h2>客户资料</h2>
<table border="1">
<tr><th>客户编号</th><td><%= Html.Encode(d.DistributorsCode) %></td><th>客户名称</th><td><%= Html.Encode(d.Name) %></td></tr>
<tr><th>性质</th><td><%= Html.Encode(d.NatureValue) %></td><th>结算方式</th><td><%= d.PayType == 1 ? "现付" : d.PayType == 2 ? "月结" : "" %></td></tr>
<tr><th>负责人</th><td><%= Html.Encode(d.ChargerName) %></td><th>联系电话</th><td><%= Html.Encode(d.Phone) %></td></tr>
<tr><th>地址</th><td><%= Html.Encode(d.Address) %></td><th>添加人</th><td><%= Html.Encode(d.CreateByName) %></td></tr>
<tr><th>审核状态</th><td><%= Html.Encode(d.StateName) %></td><th>是否有效</th><td><%= Html.Encode(d.IsAvlidValue) %></td></tr>
<tr><th>附件</th><td colspan="3"><% if (!string.IsNullOrEmpty(d.ContractPath)) { %><a id="contractPath" href="<%= Html.AttributeEncode(d.ContractPath) %>"><%= Html.Encode(d.ContractPath) %></a><% } %></td></tr>
</table>
<p><a href="<%= Url.Action("InitEditCrmMemberDistributor", "CrmMember", new { membercode = Model.CrmMember.MemCode, code = d.DistributorsCode }) %>">修改客户资料</a>
 <a href="<%= Url.Action("InitCrmMemberDetail", "CrmMember", new { membercode = Model.CrmMember.MemCode, code = d.DistributorsCode }) %>">会员详情</a></p>
</div>
