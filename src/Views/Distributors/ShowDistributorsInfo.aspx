<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>全部渠道客户</title></head>
<body>
<h1>全部渠道客户</h1>
<% using (Html.BeginForm("QueryAllList", "Distributors", FormMethod.Get)) { %>
<p>渠道 <%= Html.DropDownList("Distributor.Channel", (List<SelectListItem>)ViewData["Channel"]) %>
名称 <%= Html.TextBox("Distributor.Name") %>
审核状态 <%= Html.DropDownList("Distributor.State", (List<SelectListItem>)ViewData["State"]) %>
添加人 <select name="Distributor.CreateBy"><% foreach (var o in (List<SelectListItem>)ViewData["CreateBy"]) { %><option value="<%= o.Value %>"<%= o.Selected ? " selected=\"selected\"" : "" %>><%= Html.Encode(o.Text) %></option><% } %></select>
<label><input type="checkbox" name="IsMe" value="true" />只看我添加的</label>
<input type="submit" value="查询" /></p>
<% } %>
<form action="<%= Url.Action("SelectOrderSell") %>" method="post"><p>按渠道查看销售人员
<select name="channelType"><option value="1">同业</option><option value="2">大客户</option><option value="3">全部</option></select>
<input type="submit" value="查看" /></p></form>
<% Html.RenderPartial("~/Views/Distributors/ShowDistributorList.ascx", Model); %>
</body>
</html>
