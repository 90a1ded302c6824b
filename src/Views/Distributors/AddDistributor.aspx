<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加同业客户</title></head>
<body>
<h1>添加同业客户</h1>
<% if (Model.DistributorList.Count > 0) { %>
<p id="parents">上级：<% foreach (var p in Model.DistributorList) { %><%= Html.Encode(p.Name) %> / <% } %></p>
<% } %>
<form action="<%= Url.Action("IsRepeat") %>" method="post"><p>检查名称是否已存在 <input type="text" name="value" /> <input type="submit" value="检查" /></p></form>
<form action="<%= Url.Action("AddDistributors") %>" method="post" enctype="multipart/form-data">
<%= Html.Hidden("OrganModel.ParentId", Model.OrganModel.ParentId) %>
<p>名称 <%= Html.TextBox("Distributor.Name") %></p>
<p>性质 <%= Html.DropDownList("Distributor.Nature", (List<SelectListItem>)ViewData["Nature"]) %></p>
<p>结算方式 <%= Html.DropDownList("Distributor.PayType", (List<SelectListItem>)ViewData["PayType"]) %></p>
<p>负责人 <%= Html.TextBox("Distributor.ChargerName") %> 电话 <%= Html.TextBox("Distributor.Phone") %></p>
<p>地址 <%= Html.TextBox("Distributor.Address") %></p>
<p>添加人 <%= Html.DropDownList("Distributor.CreateBy", (List<SelectListItem>)ViewData["CreateBy"]) %>（当前：<%= Html.Encode(Model.Distributor.CreateByName) %>）</p>
<p>合同附件 <input type="file" name="fileUpload" /></p>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("Distributors") %>">返回列表</a></p>
</form>
</body>
</html>
