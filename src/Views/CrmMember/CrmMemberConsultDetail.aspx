<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员咨询回复</title></head>
<body>
<% var c = Model.CrmMemberConsultInfo; %>
<h1>会员咨询回复</h1>
<p><a href="<%= Url.Action("InitConsult") %>">返回列表</a></p>
<% if (ViewData["message"] != null) { %><p class="message"><%= Html.Encode(ViewData["message"]) %></p><% } %>
<table border="1">
<tr><th>会员</th><td><%= Html.Encode(c.MemName) %>（<%= Html.Encode(c.MemCode) %>）</td><th>线路类型</th><td><%= Html.Encode(c.LineTypeName) %></td></tr>
<tr><th>标题</th><td><%= Html.Encode(c.Title) %></td><th>咨询时间</th><td><%= c.ConsultDate.HasValue ? c.ConsultDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td></tr>
<tr><th>咨询内容</th><td colspan="3"><%= Html.Encode(c.Content) %></td></tr>
<tr><th>回复人</th><td><%= Html.Encode(c.RepposterName) %></td><th>回复时间</th><td><%= c.RepposterDate.HasValue ? c.RepposterDate.Value.ToString("yyyy-MM-dd HH:mm") : "" %></td></tr>
<tr><th>回复内容</th><td colspan="3" id="reply"><%= Html.Encode(c.RepposterContent) %></td></tr>
<tr><th>回复附件</th><td colspan="3"><% if (!string.IsNullOrEmpty(c.RepposterFilePath)) { %><a id="replyFile" href="<%= Html.AttributeEncode(c.RepposterFilePath) %>"><%= Html.Encode(c.RepposterFilePath) %></a><% } %></td></tr>
</table>
<% using (Html.BeginForm("ReplayConsult", "CrmMember", FormMethod.Post, new { enctype = "multipart/form-data" })) { %>
<%= Html.Hidden("CrmMemberConsultInfo.Id", c.Id) %>
<p>回复内容<br /><%= Html.TextArea("CrmMemberConsultInfo.RepposterContent", "", 5, 60, null) %></p>
<p>附件 <input type="file" name="fileUpload" /></p>
<p><input type="submit" value="回复" /></p>
<% } %>
</body>
</html>
