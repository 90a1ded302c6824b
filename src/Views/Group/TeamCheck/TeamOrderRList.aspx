<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>团子订单</title></head>
<body>
<h1>团子订单</h1>
<table id="incomes" border="1">
<tr><th>编号</th><th>订单号</th><th>类别</th><th>名称</th><th>金额</th><th>备注</th><th>操作</th></tr>
<% foreach (var d in Model.TeamGroupDetailList) { %>
<tr><td><%: d.DetailCode %></td><td><%: d.OrdersCode %></td><td><%: d.DetailTypeValue == null ? "" : d.DetailTypeValue.Value %></td><td><%: d.DetailName %></td><td><%: d.Money %></td><td><%: d.Remark %></td>
<td><a href="/TeamCheck/DeleteTeamGroupDetail?code=<%: Url.Encode(d.DetailCode) %>&amp;tramNum=<%: Url.Encode(d.TeamNum) %>">删除</a></td></tr>
<% } %>
</table>
<p>合计 <span id="incomeTotal"><%: Model.TeamGroupDetailList.Sum(d => d.Money) %></span></p>
</body></html>
