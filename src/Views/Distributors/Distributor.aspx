<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>同业客户</title></head>
<body>
<h1>同业客户</h1>
<p id="message"><%= Html.Encode(ViewData["Message"]) %></p>
<% using (Html.BeginForm("QueryList", "Distributors", FormMethod.Get)) { %>
<p>名称 <%= Html.TextBox("Distributor.Name") %>
审核状态 <%= Html.DropDownList("Distributor.State", (List<SelectListItem>)ViewData["State"]) %>
性质 <%= Html.DropDownList("Distributor.Nature", (List<SelectListItem>)ViewData["Nature"]) %>
添加人 <select name="Distributor.CreateBy"><% foreach (var o in (List<SelectListItem>)ViewData["CreateBy"]) { %><option value="<%= o.Value %>"<%= o.Selected ? " selected=\"selected\"" : "" %>><%= Html.Encode(o.Text) %></option><% } %></select>
<label><input type="checkbox" name="IsMe" value="true" />只看我添加的</label>
<input type="submit" value="查询" />
<a href="<%= Url.Action("InitAddDistributors", new { parentId = Guid.Empty }) %>">添加客户</a>
<a href="<%= Url.Action("InitDistributorInfo") %>">全部渠道客户</a></p>
<% } %>
<% Html.RenderPartial("~/Views/Distributors/DistributorList.ascx", Model); %>
</body>
</html>
