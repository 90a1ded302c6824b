<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<table id="remarks" border="1">
<tr><th>时间</th><th>备注人</th><th>内容</th></tr>
<% foreach (var r in Model.InteriorRemarkList) { %><tr><td><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= Html.Encode(r.OperateManName) %></td><td><%= Html.Encode(r.OperateContent) %></td></tr><% } %>
</table>
