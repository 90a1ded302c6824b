<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Vacation.Controllers.Group.VisaPayModel>" %>
<% var team = Model.TeamGroupModel; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>签证付款</title>
<script>
function get(url, id) {
  var x = new XMLHttpRequest();
  x.onload = function () { document.getElementById(id).innerHTML = x.responseText; };
  x.open("GET", url); x.send();
}
function query(name) { return encodeURIComponent(document.getElementById(name).value); }
function load() {
  var q = "TramNum=" + query("TramNum") + "&ResourceCode=" + (document.getElementById("ResourceCode").value ? query("ResourceCode") : "null");
  get("/VisaPay/GetPayInfo?" + q, "payInfo");
  get("/VisaPay/GetPayOutList?" + q, "payList");
}
function PayMent() {
  var x = new XMLHttpRequest();
  x.onload = function () { document.getElementById("message").innerHTML = x.responseText; load(); };
  x.open("GET", "/VisaPay/InsertBalance?TramNum=" + query("TramNum") + "&ResourceCode=" + query("ResourceCode") + "&DrawMoney=" + query("DrawMoney")
    + "&BalanceType=" + query("BalanceType") + "&ExchangeRate=" + query("ExchangeRate"));
  x.send();
}
</script>
</head>
<body onload="load()">
<h1>签证付款</h1>
<form action="/VisaPay/ViewPage" method="get"><p>团号 <input type="text" name="teamcode" value="<%: team.TramNum %>" /> <input type="submit" value="查询" /></p></form>
<input type="hidden" id="TramNum" value="<%: team.TramNum %>" />
<table id="team">
<tr><th>团号</th><td><%: team.TramNum %></td><th>团名</th><td><%: team.TramName %></td></tr>
<tr><th>出团日期</th><td><%: team.LeaveDate == null ? "" : team.LeaveDate.Value.ToString("yyyy-MM-dd") %></td><th>人数</th><td><%: team.PeopleCount %></td></tr>
</table>
<p>签证资源 <select id="ResourceCode" onchange="load()"><% foreach (var item in Model.ResourceCheckType) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
结算方式 <select id="BalanceType"><% foreach (var item in Model.JieSuanType) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select></p>
<div id="payInfo"></div>
<p id="message"></p>
<h2>请款记录</h2>
<div id="payList"></div>
</body>
</html>
