<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<% var m = Model;
   Func<BELTETRA.Core.Tools.SysDictionary, string> label = d => d == null ? "" : Html.Encode(d.Value); %>
<table id="info" border="1">
<tr><th>编号</th><td id="code"><%= Html.Encode(m.InformationCode) %></td><th>产品名称</th><td><%= Html.Encode(m.InformationName) %></td></tr>
<tr><th>产品类型</th><td><%= label(m.TypeValue) %></td><th>线路类型</th><td><%= label(m.LineClassValue) %></td></tr>
<tr><th>出发城市</th><td><%= label(m.DepartcityValue) %></td><th>行程安排</th><td><%= label(m.ScheduleValue) %></td></tr>
<tr><th>支付方式</th><td><%= label(m.PaymentTypeValue) %></td><th>部门</th><td><%= label(m.DepartmentValue) %></td></tr>
<tr><th>紧急程度</th><td><%= label(m.UrgencyValue) %></td><th>推荐级别</th><td><%= label(m.RecommendLevelValue) %></td></tr>
<tr><th>标签</th><td><%= label(m.TopicsTagsValue) %></td><th>行程天数</th><td><%= m.TravelDays %></td></tr>
<tr><th>热门</th><td><%= label(m.IsHotValue) %></td><th>特价</th><td><%= label(m.IsSpecialsValue) %></td></tr>
<tr><th>产品特色</th><td colspan="3"><%= Html.Encode(m.Features) %></td></tr>
<tr><th>视频</th><td colspan="3"><% if (!string.IsNullOrEmpty(m.VideoPath)) { %><a href="<%= Html.Encode(m.VideoPath) %>">视频</a><% } %></td></tr>
</table>
<% if (m.PictureModels != null) { %>
<table id="pictures" border="1">
<% foreach (var p in m.PictureModels) { %><tr><td><img src="<%= Html.Encode(p.PircturePath) %>" alt="" width="120" /></td><td><%= Html.Encode(p.PictureName) %></td></tr><% } %>
</table>
<% } %>
