<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.VtOrdersDetailModel>" %>
<table border="1" class="InteriorRemarkList">
<tr><th>时间</th><th>备注人</th><th>内容</th></tr>
<% foreach (var r in Model.interRemarkList) { %><tr><td><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(r.OperateManName) %></td><td><%= Html.Encode(r.OperateContent) %></td></tr><% } %>
</table>
