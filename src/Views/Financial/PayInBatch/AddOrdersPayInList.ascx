<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<h2>收款单 <span id="payincode"><%= Html.Encode(Model.PayInCode) %></span></h2>
<form id="save" action="<%= Url.Action("SaveOrdersPayIn") %>" method="post"><input type="hidden" name="PayInCode" value="<%= Html.Encode(Model.PayInCode) %>" /></form>
<table id="lines" border="1">
<tr><th>收退款编号</th><th>订单编号</th><th>团号</th><th>客户</th><th>收支方式</th><th>实收</th><th>加款</th><th>合计</th><th>备注</th><th></th></tr>
<% int i = 0; foreach (var item in Model.VtOrdersPayInModelList) { %>
<tr><td><%= Html.Encode(item.ProceedsRefundCode) %></td><td><%= Html.Encode(item.OrdersCode) %></td><td><%= Html.Encode(item.TeamNum) %></td><td><%= Html.Encode(item.DistributorName ?? item.MemberName) %></td>
<td><%= Html.Encode(item.TypeName) %></td><td><%= item.ReceiveRefundSum %></td><td><%= item.jiakuan %></td><td><%= item.AddSum %></td>
<td><input type="hidden" form="save" name="VtOrdersPayInModelList[<%= i %>].Id" value="<%= item.Id %>" /><input type="text" form="save" name="VtOrdersPayInModelList[<%= i %>].Remark" value="<%= Html.Encode(item.Remark) %>" /></td>
<td><form action="<%= Url.Action("DeleteOrdersPayIn") %>" method="post"><input type="hidden" name="id" value="<%= item.Id %>" /><input type="submit" value="删除" /></form></td></tr>
<% i++; } %>
</table>
<p>合计 <span id="total"><%= Model.VtOrdersPayInModelList.Sum(a => a.AddSum ?? 0).ToString("0.00") %></span></p>
<p><input type="submit" form="save" value="保存收款单" /> <a href="<%= Url.Action("SearchOrdersPayIn") %>">继续选择</a></p>
