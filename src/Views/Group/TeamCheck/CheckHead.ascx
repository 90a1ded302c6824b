<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var team = Model.TeamGroupModel; var check = Model.TeamCheckModel; var edit = ViewData["Edit"] != null; %>
<table id="team" border="1">
<tr><th>团号</th><td id="tramNum"><%: team.TramNum %></td><th>线路</th><td><%: team.ProductCode %> <%: team.ProductName %></td></tr>
<tr><th>出团日期</th><td><%: BELTETRA.Core.Tools.Convertor.ToDateFormat(team.LeaveDate) %></td><th>天数</th><td><%: team.TravelDays %></td></tr>
<tr><th>核算单号</th><td id="checkCode"><%: check == null ? "" : check.CheckCode %></td><th>审核状态</th><td id="approvalStatus"><%: team.ApprovalStatusValue == null ? "" : team.ApprovalStatusValue.Value %></td></tr>
<tr><th>人数</th><td id="totalNum"><%: Model.total_num %></td><th>成人/儿童/老人/领队</th><td id="peopleNums"><%: Model.user_num %>/<%: Model.children_num %>/<%: Model.old_num %>/<%: Model.leader_num %></td></tr>
<tr><th>订单应收</th><td id="totalAccounts"><%: Model.TotalAccounts %></td><th>已收/未收</th><td id="totalPaid"><%: Model.TotalPaid %>/<%: Model.NoTotalPaid %></td></tr>
<tr><th>团收入</th><td id="teamTotalAccounts"><%: Model.TeamTotalAccounts %></td><th>成本/扣减</th><td id="teamTotalPayable"><%: Model.TeamTotalPayable %>/<%: Model.TeamTotalPocket %></td></tr>
<tr><th>毛利</th><td id="teamGross"><%: Model.TeamGross %></td><th>毛利率/人均毛利</th><td id="rateGross"><%: string.Format("{0:0.00%}", Model.TotalRateGross) %>/<%: Model.PeopleRateGross %></td></tr>
</table>
<h2>订单</h2>
<table id="orders" border="1">
<tr><th>订单号</th><th>联系人</th><th>人数</th><th>应收</th><th>已收</th><th>状态</th></tr>
<% foreach (var o in Model.OrdersModelList.Concat(Model.OrdersModelListCan)) { %>
<tr><td><a href="/TeamCheck/GetOrdersDetail?code=<%: Url.Encode(o.OrdersCode) %>"><%: o.OrdersCode %></a></td><td><%: o.LinkManName %></td><td><%: o.PeopleCount %></td><td><%: o.TotalAccounts %></td><td><%: o.TotalPaid %></td><td><%: o.OrderState == 3 ? "已取消" : "有效" %></td></tr>
<% } %>
</table>
<p><a href="/TeamCheck/GetOrders?teamCode=<%: Url.Encode(team.TramNum) %>">订单（按分销商、来源）</a>
<a href="/TeamCheck/DeductionOrder?teamCode=<%: Url.Encode(team.TramNum) %>&amp;type=2">订单需求明细</a>
<a href="/TeamCheck/CreateExcelceshi?teamCode=<%: Url.Encode(team.TramNum) %>">导出核算单</a></p>
<h2>领队</h2>
<p id="leaders"><% foreach (var l in Model.TeamLeaderList) { %><%: l.LeaderName %> <% } %></p>
<h2>团子订单（收入）</h2>
<table id="incomes" border="1">
<tr><th>编号</th><th>订单号</th><th>类别</th><th>名称</th><th>金额</th><th>备注</th><% if (edit) { %><th>操作</th><% } %></tr>
<% foreach (var d in Model.TeamGroupDetailList) { %>
<tr><td><%: d.DetailCode %></td><td><%: d.OrdersCode %></td><td><%: d.DetailTypeValue == null ? "" : d.DetailTypeValue.Value %></td><td><%: d.DetailName %></td><td><%: d.Money %></td><td><%: d.Remark %></td>
<% if (edit) { %><td><a href="/TeamCheck/DeleteTeamGroupDetail?code=<%: Url.Encode(d.DetailCode) %>&amp;tramNum=<%: Url.Encode(team.TramNum) %>">删除</a></td><% } %></tr>
<% } %>
</table>
<h2>固定成本</h2>
<% Html.RenderPartial("/Views/Group/TeamCheck/CostRows.ascx", Model.ResourceList); %>
<p><a href="/TeamCheck/SearchResourceFix?code=<%: Url.Encode(team.TramNum) %>">固定成本</a></p>
<h2>非固定成本</h2>
<% Html.RenderPartial("/Views/Group/TeamCheck/CostRows.ascx", Model.TeamResourceList); %>
<p><a href="/TeamCheck/SeachTeamResource?code=<%: Url.Encode(team.TramNum) %>">非固定成本</a></p>
<h2>审核记录</h2>
<table id="remarks" border="1">
<tr><th>状态</th><th>退回原因</th><th>备注</th><th>经办人</th><th>时间</th></tr>
<% foreach (var r in Model.TeamCheckRemarksList) { %>
<tr><td><%: r.ApprovalStatusValue == null ? "" : r.ApprovalStatusValue.Value %></td><td><%: r.BackReasonsValue == null ? "" : r.BackReasonsValue.Value %></td><td><%: r.Remark %></td><td><%: r.CreatedByName %></td><td><%: r.CreatedDate.ToString("yyyy-MM-dd HH:mm") %></td></tr>
<% } %>
</table>
