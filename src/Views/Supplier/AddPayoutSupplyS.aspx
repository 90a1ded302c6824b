<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamCheckQModel>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>申请请款</title></head>
<body>
<h1>申请请款</h1>
<% var c = Model.VtResourceCheckModel; var b = Model.ResourceBalance; %>
<% if (c == null) { %><p>没有这项资源。</p><% } else { %>
<p>资源：<%= Html.Encode(c.ResourcesName) %>　供应商：<%= Html.Encode(c.SupplierName) %>　结算总额：<%= c.TotalPrice %>　扣减：<%= c.TotalPocket %>　已请款（待付）：<%= c.PayTotalPrice %></p>
<% Html.RenderPartial("/Views/Supplier/PayoutListS.ascx", Model); %>
<form action="<%= Url.Action("AddResourceBalanceIsfix", "Supplier") %>" method="post">
<input type="hidden" name="ResourceBalance.TeamNum" value="<%= Html.Encode(c.TeamNum) %>" />
<input type="hidden" name="ResourceBalance.ResourceCode" value="<%= Html.Encode(c.ResourcesCode) %>" />
<input type="hidden" name="ResourceBalance.ResourceCheckCode" value="<%= Html.Encode(c.ResourceCheckCode) %>" />
<input type="hidden" name="ResourceBalance.ExchangeRate" value="<%= b.ExchangeRate %>" />
<input type="hidden" name="ResourceBalance.isFix" value="<%= Html.Encode(b.isFix) %>" />
结算方式 <%= Html.DropDownList("ResourceBalance.BalanceType", (IEnumerable<SelectListItem>)ViewData["FinanceInOutMode"]) %>
请款金额 <input type="text" name="ResourceBalance.DrawMoney" value="<%= b.DrawMoney %>" />
<input type="submit" value="请款" />
</form>
<% } %>
</body></html>
