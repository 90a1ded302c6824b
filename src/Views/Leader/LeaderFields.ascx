<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotLeaderModel>" %>
<% var l = Model; %>
<p>姓名 <input type="text" name="HotLeader.Name" value="<%= Html.Encode(l.Name) %>" />
性别 <select name="HotLeader.Sex"><option value="0"<%= l.Sex == 0 ? " selected=\"selected\"" : "" %>>男</option><option value="1"<%= l.Sex == 1 ? " selected=\"selected\"" : "" %>>女</option></select></p>
<p>工号 <input type="text" name="HotLeader.JobNumber" value="<%= Html.Encode(l.JobNumber) %>" />
身份证号 <input type="text" name="HotLeader.IdCard" value="<%= Html.Encode(l.IdCard) %>" /></p>
<p>电话 <input type="text" name="HotLeader.Phone" value="<%= Html.Encode(l.Phone) %>" />
状态 <select name="HotLeader.IsValid">
<% foreach (var item in (List<SelectListItem>)ViewData["IsValid"]) { %><option value="<%= item.Value %>"<%= item.Value == (l.IsValid ?? 1).ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select></p>
