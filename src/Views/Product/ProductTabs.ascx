<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.HotInformationQModel>" %>
<% var m = Model.Info;
   var state = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionary("HotInfoState", m.State.ToString()); %>
<table id="info" border="1">
<tr><th>编号</th><td id="code"><%= Html.Encode(m.InformationCode) %></td><th>产品名称</th><td><%= Html.Encode(m.InformationName) %></td></tr>
<tr><th>状态</th><td id="state"><%= state == null ? m.State.ToString() : Html.Encode(state.Value) %></td><th>行程天数</th><td><%= m.TravelDays %></td></tr>
<tr><th>录入人</th><td><%= Html.Encode(m.CreateByName) %></td><th>查看次数</th><td><%= m.Attention %></td></tr>
<tr><th>提醒邮箱</th><td colspan="3"><%= Html.Encode(m.WarningEmail) %></td></tr>
</table>
<p>
<a href="<%= Url.Action("ShowProductInfo", "Product", new { InformationCode = m.InformationCode }) %>">基本信息</a>
<a href="<%= Url.Action("PictureList", "Product", new { InofrmationNum = m.InformationCode }) %>">图片</a>
<a href="<%= Url.Action("ModifyChannels", "Channels", new { InformationNum = m.InformationCode }) %>">渠道</a>
<a href="<%= Url.Action("ModifyQuota", "Quota", new { InformationCode = m.InformationCode }) %>">配额</a>
<a href="<%= Url.Action("SearchProductRemark", "Product", new { InformationCode = m.InformationCode }) %>">备注</a>
<a href="<%= Url.Action("SearchOperateHistorys", "ProductOperateHistory", new { InformationCode = m.InformationCode, Type = 1 }) %>">操作记录</a>
</p>
<form action="<%= Url.Action("SearchProductData", "Product") %>" method="post"><input type="hidden" name="InformationCode" value="<%= Html.Encode(m.InformationCode) %>" /><input type="submit" value="发布检查" /></form>
<table id="remarks" border="1">
<tr><th>时间</th><th>类型</th><th>备注</th></tr>
<% foreach (var r in Model.InfoRemarksModels) { %>
<tr><td><%= r.CreateDate.ToString("yyyy-MM-dd HH:mm") %></td><td><%= r.RemarksType == 1 ? "审核不通过" : "下线" %></td><td><%= Html.Encode(r.Remarks) %></td></tr>
<% } %>
</table>
