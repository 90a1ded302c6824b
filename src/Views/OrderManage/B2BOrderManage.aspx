<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.OrderManageQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单管理</title></head>
<body>
<% var o = Model.OrderModel ?? new BELTETRA.NewModels.Model.Vacation.VtOrdersModel();
   var code = Url.Encode(o.OrdersCode); %>
<h1>订单管理 <span id="code"><%= Html.Encode(o.OrdersCode) %></span></h1>
<p>我的角色 <span id="role"><%= Html.Encode(Model.MyRole) %></span></p>
<table border="1" id="order">
<tr><th>产品</th><td><%= Html.Encode(o.ProduceName) %></td><th>客户</th><td><%= Html.Encode(o.DistributorsName) %></td></tr>
<tr><th>联系人</th><td><%= Html.Encode(o.LinkManName) %> <%= Html.Encode(o.LinkManMobile) %></td><th>出发日期</th><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td></tr>
<tr><th>人数</th><td>成人 <%= o.AdultNum %> 儿童 <%= o.ChildNum %> 老人 <%= o.OldNum %></td><th>团号</th><td><%= Html.Encode(o.TeamNum) %></td></tr>
<tr><th>应收</th><td id="total"><%= o.TotalAccounts.ToString("0.00") %></td><th>实收</th><td id="paid"><%= (o.TotalPaid ?? 0).ToString("0.00") %></td></tr>
<tr><th>付款状态</th><td id="paystate"><%= o.PayState %></td><th>操作状态</th><td id="operatestate"><%= o.OperateState %></td></tr>
</table>
<p><%= ViewData["ShowButton"] %></p>
<script type="text/javascript" src="/Scripts/JqueryDialog.js"></script>
<script type="text/javascript">JqueryDialog.BindOrder('<%= HttpUtility.JavaScriptStringEncode(o.OrdersCode) %>', '<%= HttpUtility.JavaScriptStringEncode(o.InformationCode) %>', '<%= o.LeaveDate.ToString("yyyy-MM-dd") %>');</script>
<p><a href="/OrderManage/VerifyReceip?orderCode=<%= code %>">确认收款</a>
<a href="/OrderManage/OutTeamVerifyReceip?orderCode=<%= code %>">团外补差价确认收款</a>
<a href="/OrderManage/InitAddDetailOrder?code=<%= code %>">补单</a></p>
<form method="post" action="/OrderManage/CallCheck"><input type="hidden" name="code" value="<%= Html.Encode(o.OrdersCode) %>" /><input type="submit" value="外呼确认" /></form>
<form method="post" action="/OrderManage/B2BSignBillTeamOpreat"><input type="hidden" name="orderCode" value="<%= Html.Encode(o.OrdersCode) %>" /><input type="submit" value="退回团内签单" /></form>
<form method="post" action="/OrderManage/B2BSignBillTeamOutTeamOpreat"><input type="hidden" name="orderCode" value="<%= Html.Encode(o.OrdersCode) %>" /><input type="submit" value="退回团外签单" /></form>
<h2>内部备注</h2>
<form method="post" action="/OrderManage/SaveRemark"><input type="hidden" name="code" value="<%= Html.Encode(o.OrdersCode) %>" /><textarea name="value"></textarea><input type="submit" value="添加备注" /></form>
<div id="remarks"><% Html.RenderPartial("~/Views/OrderManage/RemarkList.ascx", Model); %></div>
<h2>游客</h2>
<div id="travellers"><% Html.RenderPartial("~/Views/OrderManage/TravellerList.ascx", Model); %></div>
<h2>发票</h2>
<div id="invoice"><% Html.RenderPartial("~/Views/OrderManage/InvoiceManage.ascx", Model); %></div>
<h2>配送</h2>
<div id="delivery"><% Html.RenderPartial("~/Views/OrderManage/DeliveryManage.ascx", Model); %></div>
<h2>往来记录</h2>
<div id="records"><% Html.RenderPartial("~/Views/OrderManage/OperateList.ascx", Model); %></div>
</body>
</html>
