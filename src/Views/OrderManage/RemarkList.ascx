<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<table border="1" class="remarks">
<tr><th>时间</th><th>操作人</th><th>内容</th></tr>
<% foreach (var r in Model.InteriorRemarkList) { %>
<tr><td><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(r.OperateManName) %></td><td><%= Html.Encode(r.OperateContent) %></td></tr>
<% } %>
</table>
