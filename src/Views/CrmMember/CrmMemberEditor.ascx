<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<% var m = Model.CrmMember; var code = Model.CrmDistributorsInfo.DistributorsCode;
   var levels = ((IEnumerable<SelectListItem>)ViewData["LevelCode"]).Select(i => new SelectListItem { Value = i.Value, Text = i.Text, Selected = i.Value == m.LevelCode }); %>
<meta charset="utf-8" />
<div id="person">
<h2>修改会员信息</h2>
<% using (Html.BeginForm("UpdateCrmMember", "CrmMember", FormMethod.Post)) { %>
<%= Html.Hidden("CrmMember.MemCode", m.MemCode) %>
<%= Html.Hidden("CrmDistributorsInfo.DistributorsCode", code) %>
<p>会员编号 <%= Html.Encode(m.MemCode) %></p>
<p>姓名 <%= Html.TextBox("CrmMember.Name", m.Name) %></p>
<p>手机 <%= Html.TextBox("CrmMember.Mobile", m.Mobile) %></p>
<p>邮箱 <%= Html.TextBox("CrmMember.Email", m.Email) %></p>
<p>地址 <%= Html.TextBox("CrmMember.Address", m.Address) %></p>
<p>等级 <%= Html.DropDownList("CrmMember.LevelCode", levels) %></p>
<p><input type="submit" value="保存" />
<a href="<%= Url.Action("InitBackEditCrmMember", "CrmMember", new { membercode = m.MemCode, code }) %>">返回</a></p>
<% } %>
</div>
