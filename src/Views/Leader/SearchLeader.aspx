<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.LeaderQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>领队管理</title></head>
<body>
<h1>领队管理</h1>
<% using (Html.BeginForm("SearchLeader", "Leader", FormMethod.Post)) { %>
<p>姓名 <input type="text" name="HotLeader.Name" value="<%= Html.Encode(Request["HotLeader.Name"]) %>" />
工号 <input type="text" name="HotLeader.JobNumber" value="<%= Html.Encode(Request["HotLeader.JobNumber"]) %>" />
状态 <select name="HotLeader.IsValid"><option value="">全部</option>
<% foreach (var item in (List<SelectListItem>)ViewData["IsValid"]) { %><option value="<%= item.Value %>"<%= item.Value == Request["HotLeader.IsValid"] ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select>
<input type="submit" value="查询" /> <a href="<%= Url.Action("ModifyLeader", "Leader") %>">添加领队</a></p>
<% } %>
<% Html.RenderPartial("~/Views/Leader/LeaderList.ascx", Model); %>
<h2>查询工具</h2>
<form action="<%= Url.Action("CheckDataIsExists", "Leader") %>" method="get"><p>工号,身份证号是否已存在 <input type="text" name="value" placeholder="工号,身份证号" /> <input type="submit" value="检查" /></p></form>
</body>
</html>
