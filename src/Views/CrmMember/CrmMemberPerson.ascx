<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<% var m = Model.CrmMember; var code = Model.CrmDistributorsInfo.DistributorsCode; %>
<meta charset="utf-8" />
<div id="person">
<h2>会员信息</h2>
<table border="1">
<tr><th>会员编号</th><td><%= Html.Encode(m.MemCode) %></td><th>姓名</th><td><%= Html.Encode(m.Name) %></td></tr>
<tr><th>手机</th><td><%= Html.Encode(m.Mobile) %></td><th>邮箱</th><td><%= Html.Encode(m.Email) %></td></tr>
<tr><th>地址</th><td><%= Html.Encode(m.Address) %></td><th>等级</th><td><%= Html.Encode(m.LevelCodeName) %></td></tr>
<tr><th>会员状态</th><td><%= Html.Encode(m.StateName) %></td><th>是否有效</th><td><%= Html.Encode(m.IsValidName) %></td></tr>
<tr><th>会员来源</th><td><%= Html.Encode(m.MemSourceName) %></td><th>注册时间</th><td><%= m.RegisterDate.HasValue ? m.RegisterDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td></tr>
</table>
<p><a href="<%= Url.Action("InitEditCrmMember", "CrmMember", new { membercode = m.MemCode, code }) %>">修改会员信息</a>
 <a href="<%= Url.Action("InitCrmMemberDetail", "CrmMember", new { membercode = m.MemCode, code }) %>">会员详情</a></p>
<form action="<%= Url.Action("AuditCrmMember", "CrmMember") %>" method="post" style="display:inline">
<input type="hidden" name="membercode" value="<%= Html.AttributeEncode(m.MemCode) %>" />
<input type="hidden" name="code" value="<%= Html.AttributeEncode(code) %>" />
<button type="submit" name="isAudit" value="2">审核通过</button>
<button type="submit" name="isAudit" value="3">审核不通过</button>
</form>
<form action="<%= Url.Action("StopCrmMember", "CrmMember") %>" method="post" style="display:inline">
<input type="hidden" name="membercode" value="<%= Html.AttributeEncode(m.MemCode) %>" />
<input type="hidden" name="code" value="<%= Html.AttributeEncode(code) %>" />
<% if (m.IsValid == 0) { %><button type="submit" name="isValid" value="1">启用会员</button><% } else { %><button type="submit" name="isValid" value="0">停用会员</button><% } %>
</form>
</div>
