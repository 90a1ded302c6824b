<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员详情</title></head>
<body>
<h1>会员详情</h1>
<p><a href="<%= Url.Action("InitAuditCrmMember") %>">返回查询</a></p>
<% if (ViewData["UpdateMemberMessage"] != null) { %><p class="message"><%= Html.Encode(ViewData["UpdateMemberMessage"]) %></p><% } %>
<% if (ViewData["message"] != null) { %><p class="message"><%= Html.Encode(ViewData["message"]) %></p><% } %>
<% Html.RenderPartial("~/Views/CrmMember/CrmMemberPerson.ascx", Model); %>
<% Html.RenderPartial("~/Views/CrmMember/CrmMemberDistributor.ascx", Model); %>
<h2>积分记录</h2>
<table id="integral" border="1">
<tr><th>时间</th><th>积分</th><th>说明</th></tr>
<% foreach (var item in Model.CrmMemberIntegralList) { %>
<tr><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= item.Integral %></td><td><%= Html.Encode(item.Remark) %></td></tr>
<% } %>
</table>
<p>积分合计 <span id="integralTotal"><%= Model.CrmMemberIntegralList.Sum(i => i.Integral) %></span></p>
</body>
</html>
