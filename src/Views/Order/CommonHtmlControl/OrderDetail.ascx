<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<% var o = Model.OrderModel; %>
<script type="text/javascript" src="/Scripts/JqueryDialog.js"></script>
<table class="order" border="1">
<tr><th>订单号</th><td id="OrdersCode"><%= Html.Encode(o.OrdersCode) %></td><th>产品</th><td><%= Html.Encode(o.ProduceName) %></td></tr>
<tr><th>出发日期</th><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td><th>人数</th><td>成人 <%= o.AdultNum %> 儿童 <%= o.ChildNum %> 老人 <%= o.OldNum %></td></tr>
<tr><th>联系人</th><td><%= Html.Encode(o.LinkManName) %></td><th>手机</th><td><%= Html.Encode(o.LinkManMobile) %></td></tr>
<tr><th>总额</th><td><%= o.TotalAccounts.ToString("0.00") %></td><th>已付</th><td><%= (o.TotalPaid ?? 0).ToString("0.00") %></td></tr>
<tr><th>订单状态</th><td id="OrderState"><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderState", o.OrderState.ToString()).Value) %></td>
<th>操作状态</th><td id="OperateState"><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", o.OperateState.ToString()).Value) %></td></tr>
<% if (Model.RequestRefundModel != null && Model.RequestRefundModel.Id > 0) { %>
<tr><th>退款申请</th><td><%= Model.RequestRefundModel.RefundMoney.ToString("0.00") %> <%= Html.Encode(Model.RequestRefundModel.Reason) %></td><th>手续费</th><td><%= (Model.RequestRefundModel.ProcedureFee ?? 0).ToString("0.00") %></td></tr>
<% } %>
</table>
<div id="buttons"><%= ViewData["ShowBtn"] %></div>
<h3>出行人</h3>
<table border="1"><tr><th>姓名</th><th>手机</th><th>证件号</th></tr>
<% foreach (var t in Model.TravellerList) { %><tr><td><%= Html.Encode(t.Name) %></td><td><%= Html.Encode(t.Mobile) %></td><td><%= Html.Encode(t.CertifyNo) %></td></tr><% } %>
</table>
<h3>内部备注</h3>
<ul id="remarks"><% foreach (var r in Model.InteriorRemarkList) { %><li><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %> <%= Html.Encode(r.OperateManName) %>：<%= Html.Encode(r.OperateContent) %></li><% } %></ul>
<h3>处理记录</h3>
<ul id="records"><% foreach (var r in Model.OrdersRecordList) { %><li><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %> <%= Html.Encode(r.OperateName) %>：<%= Html.Encode(r.OperateContent) %></li><% } %></ul>
