<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>门店管理</title></head>
<body>
<h1>门店管理</h1>
<p id="message"><%= Html.Encode(ViewData["Message"]) %></p>
<% using (Html.BeginForm("QueryList", "ShopManage", FormMethod.Get)) { %>
<p>名称 <%= Html.TextBox("Distributor.Name") %>
审核状态 <%= Html.DropDownList("Distributor.State", (List<SelectListItem>)ViewData["State"]) %>
<input type="submit" value="查询" />
<a href="<%= Url.Action("InitAddShop", new { parentId = Guid.Empty }) %>">添加门店</a></p>
<% } %>
<% Html.RenderPartial("~/Views/ShopManage/ShopList.ascx", Model); %>
</body>
</html>
