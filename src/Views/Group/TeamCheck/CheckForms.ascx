<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<% var team = Model.TeamGroupModel; %>
<h2>添加团子订单（收入，扣减记负数）</h2>
<form action="/TeamCheck/AddTeamGroupDetail" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: team.TramNum %>" /><input type="hidden" name="TeamGroupDetailModel.TeamNum" value="<%: team.TramNum %>" />
订单 <select name="TeamGroupDetailModel.OrdersCode"><% foreach (var i in (List<SelectListItem>)ViewData["InitOrderList"]) { %><option value="<%: i.Value %>"><%: i.Text %></option><% } %></select>
类别 <select name="TeamGroupDetailModel.DetailType"><% foreach (var i in (List<SelectListItem>)ViewData["TeamOrderTypeList"]) { %><option value="<%: i.Value %>"><%: i.Text %></option><% } %></select>
名称 <input type="text" name="TeamGroupDetailModel.DetailName" /> 金额 <input type="text" name="TeamGroupDetailModel.Money" /> 备注 <input type="text" name="TeamGroupDetailModel.Remark" />
<input type="submit" value="添加" />
</form>
<h2>添加非固定成本</h2>
<p>资源类型：<% foreach (var i in ((List<SelectListItem>)ViewData["ResourcesTypeList"]).Where(i => i.Value != "")) { %><a href="/TeamCheck/SearchResourceName?type=<%: i.Value %>&amp;teamCode=<%: Url.Encode(team.TramNum) %>"><%: i.Text %></a> <% } %></p>
<form action="/TeamCheck/AddTeamResource" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: team.TramNum %>" />
订单 <select name="VtResourceCheckModel.OrdersCode"><% foreach (var i in (List<SelectListItem>)ViewData["InitOrderList"]) { %><option value="<%: i.Value %>"><%: i.Text %></option><% } %></select>
资源编号 <input type="text" name="VtResourceCheckModel.ResourcesCode" /> 成人/儿童 <input type="text" name="VtResourceCheckModel.AdultManNum" size="3" /> <input type="text" name="VtResourceCheckModel.ChildNum" size="3" />
应付 <input type="text" name="VtResourceCheckModel.TotalPayable" /> 结算总额 <input type="text" name="VtResourceCheckModel.TotalPrice" />
<input type="submit" value="添加" />
</form>
