<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CrmSupplierQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>供应商详细</title></head>
<body>
<% var s = Model.Supplier;
   var tab = (ViewData["detailTabl"] as string) ?? "0";
   var type = ((List<SelectListItem>)ViewData["SupplierType"]).FirstOrDefault(t => t.Value == s.SupplierType.ToString());
   string[] avlid = { "有效", "无效", "未签合同", "无有效合同" };
   string[] tabs = { "联系人", "合同", "操作记录", "相关资源" }; %>
<h1>供应商详细：<%= Html.Encode(s.SupplierName) %></h1>
<% if (ViewData["Message"] != null) { %><p class="message"><%= Html.Encode(ViewData["Message"]) %></p><% } %>
<table border="1">
<tr><th>编号</th><td id="code"><%= Html.Encode(s.SupplierCode) %></td><th>名称</th><td><%= Html.Encode(s.SupplierName) %></td></tr>
<tr><th>类型</th><td><%= type == null ? "" : Html.Encode(type.Text) %></td><th>状态</th><td><%= s.IsAvlid >= 0 && s.IsAvlid < avlid.Length ? avlid[s.IsAvlid] : s.IsAvlid.ToString() %></td></tr>
<tr><th>电话</th><td><%= Html.Encode(s.Phone) %></td><th>传真</th><td><%= Html.Encode(s.Fax) %></td></tr>
<tr><th>地址</th><td colspan="3"><%= Html.Encode(s.Address) %></td></tr>
</table>
<p><a href="<%= Url.Action("Edite", "CrmSupplier", new { code = s.SupplierCode }) %>">修改</a> <a href="<%= Url.Action("InitSupplier", "CrmSupplier") %>">返回列表</a></p>
<p class="tabs">
<% for (int i = 0; i < tabs.Length; i++) { %>
<% if (tab == i.ToString()) { %> <b><%= tabs[i] %></b><% } else { %> <a href="<%= Url.Action("SupplierInfo", "CrmSupplier", new { code = s.SupplierCode, detailTab = i.ToString() }) %>"><%= tabs[i] %></a><% } %>
<% } %>
</p>
<% if (tab == "1") { %>
<% Html.RenderPartial("~/Views/CrmSupplier/RelationContractList.ascx", Model); %>
<% } else if (tab == "2") { %>
<table id="history" border="1">
<tr><th>时间</th><th>操作</th></tr>
<% foreach (var item in Model.RecordList) { %>
<tr><td><%= item.CreateDate.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= Html.Encode(item.Remarks) %></td></tr>
<% } %>
</table>
<% } else if (tab == "3") { %>
<% Html.RenderPartial("~/Views/CrmSupplier/RelationResourcesList.ascx", Model); %>
<% } else { %>
<% Html.RenderPartial("~/Views/CrmSupplier/RelationLinkManList.ascx", Model); %>
<% } %>
</body>
</html>
