<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.PayInQModel>" %>
<h2>可加入的收退款</h2>
<form id="pick" action="<%= Url.Action("AddOrdersPayIn") %>" method="post">
<input type="hidden" name="ProceedsRefundCodes" value="" /><input type="hidden" name="PayInReamrks" value="" />
<table id="proceeds" border="1">
<tr><th></th><th>收退款编号</th><th>订单编号</th><th>收/退</th><th>实收（退）</th><th>加款</th><th>经手人</th><th>日期</th><th>备注</th></tr>
<% foreach (var item in Model.ProceedsRefundModelList) { %>
<tr><td><input type="checkbox" name="pick" value="<%= Html.Encode(item.ProceedsRefundCode) %>" /></td><td><%= Html.Encode(item.ProceedsRefundCode) %></td><td><%= Html.Encode(item.OrdersCode) %></td>
<td><%= item.OpType == 2 ? "退款" : "收款" %></td><td><%= item.ReceiveRefundSum %></td><td><%= item.AddSum %></td><td><%= Html.Encode(item.ChargerName) %></td>
<td><%= item.ProceedsRefundDate.ToString("yyyy-MM-dd") %></td><td><input type="text" name="remark" /></td></tr>
<% } %>
</table>
<p><input type="submit" value="加入收款单" /></p>
</form>
<% if (ViewContext.Controller.GetType().GetMethod("NewAddOrdersPayIn") != null) { %>
<form action="<%= Url.Action("NewAddOrdersPayIn") %>" method="post">
<input type="hidden" name="OrdersCode" value="<%= Html.Encode(Model.OrdersCode) %>" /><input type="hidden" name="TeamNum" value="<%= Html.Encode(Model.TeamNum) %>" /><input type="hidden" name="DistributorName" value="<%= Html.Encode(Model.DistributorName) %>" />
<p><input type="submit" value="按查询条件全部加入" /></p>
</form>
<% } %>
<script>
document.getElementById("pick").onsubmit = function () {
    var codes = "", remarks = "";
    this.querySelectorAll("input[name=pick]").forEach(function (box) {
        if (!box.checked) return;
        codes += box.value + "$";
        remarks += (box.closest("tr").querySelector("input[name=remark]").value || " ") + "$";
    });
    this.ProceedsRefundCodes.value = codes;
    this.PayInReamrks.value = remarks;
};
</script>
<% Html.RenderPartial("~/Views/Financial/PayInBatch/AddOrdersPayInList.ascx", Model); %>
