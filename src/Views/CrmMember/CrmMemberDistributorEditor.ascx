<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<% var d = Model.CrmDistributorsInfo;
   Func<string, IEnumerable<SelectListItem>> list = (key) => (IEnumerable<SelectListItem>)ViewData[key];
   Func<IEnumerable<SelectListItem>, int?, IEnumerable<SelectListItem>> pick = (items, value) => items.Select(i => new SelectListItem { Value = i.Value, Text = i.Text, Selected = i.Value == (value.HasValue ? value.Value.ToString() : "") }); %>
<meta charset="utf-8" />
<div id="distributor">
<h2>修改客户资料</h2>
<% using (Html.BeginForm("UpdateCrmMemberDistributor", "CrmMember", FormMethod.Post, new { enctype = "multipart/form-data" })) { %>
<%= Html.Hidden("CrmMember.MemCode", Model.CrmMember.MemCode) %>
<%= Html.Hidden("CrmDistributorsInfo.DistributorsCode", d.DistributorsCode) %>
<p>客户编号 <%= Html.Encode(d.DistributorsCode) %> 审核状态 <%= Html.Encode(d.StateName) %> 是否有效 <%= Html.Encode(d.IsAvlidValue) %></p>
<p>客户名称 <%= Html.TextBox("CrmDistributorsInfo.Name", d.Name) %></p>
<p>性质 <%= Html.DropDownList("CrmDistributorsInfo.Nature", pick(list("Nature"), d.Nature)) %>
结算方式 <%= Html.DropDownList("CrmDistributorsInfo.PayType", pick(list("PayType"), d.PayType)) %></p>
<p>负责人 <%= Html.TextBox("CrmDistributorsInfo.ChargerName", d.ChargerName) %>
联系电话 <%= Html.TextBox("CrmDistributorsInfo.Phone", d.Phone) %></p>
<p>地址 <%= Html.TextBox("CrmDistributorsInfo.Address", d.Address) %></p>
<p>附件 <% if (!string.IsNullOrEmpty(d.ContractPath)) { %><a href="<%= Html.AttributeEncode(d.ContractPath) %>"><%= Html.Encode(d.ContractPath) %></a><% } %>
<input type="file" name="fileUpload" /></p>
<p><input type="submit" value="保存" />
<a href="<%= Url.Action("InitBackCrmMemberDistributor", "CrmMember", new { membercode = Model.CrmMember.MemCode, code = d.DistributorsCode }) %>">返回</a></p>
<% } %>
</div>
