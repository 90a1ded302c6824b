<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2BOrdersQModels>" %>
<% var m = Model.OrderModel ?? new BELTETRA.NewModels.Model.Vacation.VtOrdersModel(); %>
<div id="QueryOrder"><h3>订单查询</h3>
<form action="/<%= Model.Action %>/SearchB2BOrder" method="post">
<p>订单编号 <input type="text" name="OrderModel.OrdersCode" value="<%= Html.Encode(m.OrdersCode) %>" />
联系人 <input type="text" name="OrderModel.LinkManName" value="<%= Html.Encode(m.LinkManName) %>" />
客户 <input type="text" name="OrderModel.DistributorsName" value="<%= Html.Encode(m.DistributorsName) %>" />
团号 <input type="text" name="OrderModel.TeamNum" value="<%= Html.Encode(m.TeamNum) %>" />
操作状态 <input type="text" name="OrderModel.OperateState" value="<%= m.OperateState == 0 ? "" : m.OperateState.ToString() %>" /></p>
<p>下单日期 <input type="date" name="CreateDate1" value="<%= Html.Encode(m.CreateDate1) %>" /> 至 <input type="date" name="CreateDate2" value="<%= Html.Encode(m.CreateDate2) %>" />
出团日期 <input type="date" name="CreateDate3" value="<%= Html.Encode(m.CreateDate3) %>" /> 至 <input type="date" name="CreateDate4" value="<%= Html.Encode(m.CreateDate4) %>" />
最晚付款 <input type="date" name="CreateDate5" value="<%= Html.Encode(m.CreateDate5) %>" /> 至 <input type="date" name="CreateDate6" value="<%= Html.Encode(m.CreateDate6) %>" /></p>
<p>页码 <input type="text" name="PageIndex" value="1" size="3" /> <input type="submit" value="查询" /></p>
</form>
<% Html.RenderPartial("/Views/Order/B2B/QueryOrder/Rows.ascx", Model.QueryOrderList, new ViewDataDictionary { { "Action", Model.Action } }); %>
<p>共 <%= Model.QueryOrderList.TotalCount %> 条 第 <%= Model.QueryOrderList.PagedIndex %>/<%= Model.QueryOrderList.PageCount %> 页</p>
</div>
