<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加大客户</title></head>
<body>
<h1>添加大客户</h1>
<% if (Model.DistributorList.Count > 0) { %>
<p id="parents">上级：<% foreach (var p in Model.DistributorList) { %><%= Html.Encode(p.Name) %> / <% } %></p>
<% } %>
<form action="<%= Url.Action("IsRepeat", "Distributors") %>" method="post"><p>检查名称是否已存在 <input type="text" name="value" /> <input type="submit" value="检查" /></p></form>
<form action="<%= Url.Action("AddBigCustomer") %>" method="post" enctype="multipart/form-data">
<%= Html.Hidden("OrganModel.ParentId", Model.OrganModel.ParentId) %>
<p>名称 <%= Html.TextBox("Distributor.Name") %></p>
<p>行业性质 <%= Html.DropDownList("Distributor.IndustryNature", (List<SelectListItem>)ViewData["IndustryNature"]) %>
客户来源 <%= Html.DropDownList("Distributor.ClientSource", (List<SelectListItem>)ViewData["ClientSource"]) %></p>
<p>结算方式 <%= Html.DropDownList("Distributor.PayType", (List<SelectListItem>)ViewData["PayType"]) %></p>
<p>负责人 <%= Html.TextBox("Distributor.ChargerName") %> 电话 <%= Html.TextBox("Distributor.Phone") %></p>
<p>地址 <%= Html.TextBox("Distributor.Address") %></p>
<p>销售人员 <%= Html.DropDownList("OrganModel.CreatedBy", (List<SelectListItem>)ViewData["sellerList"]) %>（添加人：<%= Html.Encode(Model.Distributor.CreateByName) %>）</p>
<p>合同附件 <input type="file" name="fileUpload" /></p>
<p><input type="submit" value="添加" /> <a href="<%= Url.Action("BigCustomer") %>">返回列表</a></p>
</form>
</body>
</html>
