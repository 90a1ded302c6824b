<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<% var o = Model.OrderModel; var b2c = Model.B2CModel; %>
<table border="1">
<tr><th>订单编号</th><td id="OrdersCode"><%= Html.Encode(o.OrdersCode) %></td><th>操作状态</th><td id="OperateState"><%= o.OperateState %> <%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", o.OperateState.ToString()).Value) %></td></tr>
<tr><th>产品</th><td><%= Html.Encode(o.ProduceName) %> <%= Html.Encode(o.InformationCode) %></td><th>出团日期</th><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td></tr>
<tr><th>客户</th><td><%= Html.Encode(o.DistributorsName) %> <%= Html.Encode(o.DistributorCode) %></td><th>联系人</th><td><%= Html.Encode(o.LinkManName) %> <%= Html.Encode(o.LinkManMobile) %></td></tr>
<tr><th>成人/儿童/老人</th><td><%= o.AdultNum %>/<%= o.ChildNum %>/<%= o.OldNum %></td><th>团号</th><td><%= Html.Encode(o.TeamNum) %></td></tr>
<tr><th>应收</th><td id="TotalAccounts"><%= o.TotalAccounts.ToString("0.00") %></td><th>已付</th><td id="TotalPaid"><%= (o.TotalPaid ?? 0).ToString("0.00") %></td></tr>
<tr><th>订单状态</th><td><%= o.OrderState %></td><th>付款状态</th><td><%= o.PayState %></td></tr>
</table>
<p id="ShowButton"><%= ViewData["ShowButton"] %></p>
<p id="ShowBtn"><%= ViewData["ShowBtn"] %></p>
<script type="text/javascript" src="/Scripts/JqueryDialog.js"></script>
<script type="text/javascript">JqueryDialog.BindOrder('<%= HttpUtility.JavaScriptStringEncode(o.OrdersCode) %>', '<%= HttpUtility.JavaScriptStringEncode(o.InformationCode) %>', '<%= o.LeaveDate.ToString("yyyy-MM-dd") %>');</script>
<h3>出行人</h3>
<table border="1"><tr><th>姓名</th><th>证件号</th><th>手机</th></tr>
<% foreach (var t in Model.TravellerList) { %><tr><td><%= Html.Encode(t.Name) %></td><td><%= Html.Encode(t.CertifyNo) %></td><td><%= Html.Encode(t.Mobile) %></td></tr><% } %>
</table>
<% if (b2c != null) { %>
<h3>内部备注</h3>
<ul><% foreach (var r in b2c.InteriorRemarkList) { %><li><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %> <%= Html.Encode(r.OperateManName) %>：<%= Html.Encode(r.OperateContent) %></li><% } %></ul>
<h3>收退款</h3>
<table border="1"><tr><th>金额</th><th>实收</th><th>备注</th><th>时间</th></tr>
<% foreach (var p in b2c.ProceedsRefundList) { %><tr><td><%= p.Money.ToString("0.00") %></td><td><%= (p.ReceiveRefundSum ?? 0).ToString("0.00") %></td><td><%= Html.Encode(p.Remark) %></td><td><%= p.OperateDate.ToString("yyyy-MM-dd HH:mm") %></td></tr><% } %>
</table>
<% } %>
<h3>操作记录</h3>
<ul id="OrdersRecord"><% foreach (var r in Model.OrdersRecordList) { %><li><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm") %> <%= Html.Encode(r.OperateName) %>：<%= Html.Encode(r.OperateContent) %></li><% } %></ul>
