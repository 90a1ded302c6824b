<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>大客户管理</title></head>
<body>
<h1>大客户管理</h1>
<p id="message"><%= Html.Encode(ViewData["Message"]) %></p>
<% using (Html.BeginForm("QueryList", "BigCustomerManage", FormMethod.Get)) { %>
<p>名称 <%= Html.TextBox("Distributor.Name") %>
行业性质 <%= Html.DropDownList("Distributor.IndustryNature", (List<SelectListItem>)ViewData["IndustryNature"]) %>
客户来源 <%= Html.DropDownList("Distributor.ClientSource", (List<SelectListItem>)ViewData["ClientSource"]) %>
审核状态 <%= Html.DropDownList("Distributor.State", (List<SelectListItem>)ViewData["State"]) %>
销售人员 <select name="Distributor.CreateBy"><% foreach (var o in (List<SelectListItem>)ViewData["sellerList"]) { %><option value="<%= o.Value %>"<%= o.Selected ? " selected=\"selected\"" : "" %>><%= Html.Encode(o.Text) %></option><% } %></select>
<input type="submit" value="查询" />
<a href="<%= Url.Action("InitAddBigCustomer", new { parentId = Guid.Empty }) %>">添加大客户</a></p>
<% } %>
<% Html.RenderPartial("~/Views/BigCustomerManage/BigCustomerList.ascx", Model); %>
</body>
</html>
