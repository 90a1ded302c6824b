<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<% var o = Model.OrderModel; %>
<table id="order" border="1">
<tr><th>订单编号</th><td id="code"><%= o.OrdersCode %></td><th>产品</th><td><%= Html.Encode(o.ProduceName) %>（<%= Html.Encode(o.InformationCode) %>）</td></tr>
<tr><th>出发日期</th><td><%= o.LeaveDate.ToString("yyyy-MM-dd") %></td><th>人数</th><td>成人 <%= o.AdultNum %> 儿童 <%= o.ChildNum %> 老人 <%= o.OldNum %></td></tr>
<tr><th>联系人</th><td><%= Html.Encode(o.LinkManName) %> <%= Html.Encode(o.LinkManMobile) %></td><th>订单金额</th><td><%= o.TotalAccounts.ToString("0.00") %>（实付 <%= (o.TotalPaid ?? 0).ToString("0.00") %>）</td></tr>
<tr><th>订单状态</th><td id="orderState"><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OrderState", o.OrderState.ToString()).Value) %></td><th>操作状态</th><td id="operateState"><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("OperateState", o.OperateState.ToString()).Value) %></td></tr>
<tr><th>付款状态</th><td><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("PayStateBak", o.PayState.ToString()).Value) %></td><th>支付方式</th><td id="payType"><%= Html.Encode(BELTETRA.Core.Dictionary.GetNode("PayType", o.PayType.ToString()).Value) %> 最晚付款 <%= o.FinalPayTime == DateTime.MinValue ? "" : o.FinalPayTime.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<tr><th>备注</th><td colspan="3"><%= Html.Encode(o.Remark) %></td></tr>
</table>
<h3>出行人</h3>
<table id="travellers" border="1">
<tr><th>姓名</th><th>证件号</th><th>手机</th></tr>
<% foreach (var t in Model.TravellerList) { %><tr><td><%= Html.Encode(t.Name) %></td><td><%= Html.Encode(t.CertifyNo) %></td><td><%= Html.Encode(t.Mobile) %></td></tr><% } %>
</table>
<h3>附件</h3>
<ul id="files">
<% foreach (var f in Model.OrdersFileList) { %><li><a href="/B2C/DownLoad?RecordId=<%= f.FileId %>"><%= Html.Encode(f.FileName) %></a></li><% } %>
</ul>
<h3>处理记录</h3>
<table id="records" border="1">
<tr><th>时间</th><th>操作人</th><th>内容</th></tr>
<% foreach (var r in Model.OrdersRecordList) { %><tr><td><%= r.OperateDate.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= Html.Encode(r.OperateName) %></td><td><%= Html.Encode(r.OperateContent) %></td></tr><% } %>
</table>
