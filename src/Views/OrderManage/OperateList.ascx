<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<table border="1" class="records">
<tr><th>时间</th><th>操作人</th><th>内容</th></tr>
<% foreach (var r in Model.OrdersRecordList) { %>
<tr><td><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= Html.Encode(r.OperateName) %></td><td><%= Html.Encode(r.OperateContent) %></td></tr>
<% } %>
</table>
<% var paged = Model.OrdersRecordList as BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.VtOrdersRecordModel>;
   var code = Model.OrderModel == null ? "" : Model.OrderModel.OrdersCode;
   if (paged != null) for (var i = 1; i <= paged.PageCount; i++) { %><a href="/OrderManage/Paging?OrderModel.OrdersCode=<%= Url.Encode(code) %>&amp;PagedSetting.PagedIndex=<%= i %>"><%= i %></a> <% } %>
