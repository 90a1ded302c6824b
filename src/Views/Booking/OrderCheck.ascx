<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<% var h = Model.HotInformation;
   var add = (string)ViewData["AddAction"];
   var orderType = (string)ViewData["OrderType"];
   Func<string, object, string> hidden = (n, v) => "<input type=\"hidden\" name=\"" + n + "\" value=\"" + Html.Encode(v) + "\" />"; %>
<h1>核对订单：<%= Html.Encode(h.InformationName) %></h1>
<table border="1">
<tr><th>产品编号</th><td><%= Html.Encode(h.InformationCode) %></td></tr>
<tr><th>目的地</th><td><%= h.DepartcityValue == null ? "" : Html.Encode(h.DepartcityValue.Value) %></td></tr>
<tr><th>出发日期</th><td id="outdate"><%= Html.Encode(Model.out_date) %></td></tr>
<tr><th>人数</th><td id="persons">成人 <%= Model.user_num %>，儿童 <%= Model.children_num %>，老人 <%= Model.old_num %></td></tr>
<tr><th>单房数</th><td id="singleroom"><%= Model.SingleRoomNum %></td></tr>
<tr><th>联系人</th><td><%= Html.Encode(Model.tourist_info) %></td></tr>
<tr><th>出行人</th><td><% foreach (var v in (Model.visitor_info ?? "").Split(';')) { if (v.Trim() != "") { %><%= Html.Encode(v.Split(',')[0]) %> <% } } %></td></tr>
<% if (!string.IsNullOrEmpty(Model.DistributorCode)) { %><tr><th>客户</th><td><%= Html.Encode(Model.DistributorCode) %></td></tr><% } %>
<% if (!string.IsNullOrEmpty(Model.BigCustomerInfo)) { %><tr><th>大客户</th><td><%= Html.Encode(Model.BigCustomerInfo) %></td></tr><% } %>
<% if (orderType == "1") { %><tr><th>使用积分</th><td><%= Model.UseMemberPoints %></td></tr><tr><th>使用旅游卡</th><td><%= Model.UseTravelCardBance.ToString("0.00") %>（余额 <%= Model.TravelCardBalance.ToString("0.00") %>）</td></tr><% } %>
<tr><th>保险费用</th><td><%= Model.TotalInsurancePrice.ToString("0.00") %></td></tr>
<tr><th>总价</th><td id="total"><%= Model.TotalPrice.ToString("0.00") %></td></tr>
</table>
<form id="order" method="post" action="<%= Url.Action(add) %>">
<%= hidden("line_id", Model.line_id) %><%= hidden("out_date", Model.out_date) %><%= hidden("user_num", Model.user_num) %><%= hidden("children_num", Model.children_num) %><%= hidden("old_num", Model.old_num) %>
<%= hidden("insurance", Model.insurance) %><%= hidden("PayType", Model.PayType) %><%= hidden("IsSum", Model.IsSum) %><%= hidden("DistributionInfo", Model.DistributionInfo) %><%= hidden("InvoiceInfo", Model.InvoiceInfo) %>
<%= hidden("InvoiceInformation", Model.InvoiceInformation) %><%= hidden("IsInvoice", Model.IsInvoice) %><%= hidden("Remark", Model.Remark) %><%= hidden("tourist_info", Model.tourist_info) %><%= hidden("visitor_info", Model.visitor_info) %>
<%= hidden("PriceInfo", Model.PriceInfo) %><%= hidden("BigCustomerInfo", Model.BigCustomerInfo) %><%= hidden("UseMemberPoints", Model.UseMemberPoints) %><%= hidden("UseTravelCardBance", Model.UseTravelCardBance) %>
<%= hidden("TotalInsurancePrice", Model.TotalInsurancePrice) %><%= hidden("FightRoom", Model.FightRoom) %>
<p><input type="submit" value="提交订单" /> <span id="message"></span></p>
</form>
<script>
document.getElementById("order").onsubmit = function (e) {
    e.preventDefault();
    var form = this;
    fetch(form.action, { method: "POST", body: new URLSearchParams(new FormData(form)) }).then(function (r) { return r.json(); }).then(function (result) {
        if (/^DD\d+$/.test(result))
            location.href = "<%= Url.Action("BookingOrderSuccess") %>?orderType=<%= orderType %>&orderCode=" + result + "&DistributorCode=<%= Url.Encode(Model.DistributorCode) %>";
        else
            document.getElementById("message").textContent = result || "下单失败";
    });
};
</script>
