<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<% var orderCode = Request.QueryString["orderCode"]; var res = Model.ResourcesModel; %>
<h2>添加非固定成本</h2>
<form action="<%= Url.Action("SearchResourceName", "Supplier") %>" method="get">
<input type="hidden" name="orderCode" value="<%= Html.Encode(orderCode) %>" />
资源类型 <%= Html.DropDownList("type", new SelectList((IEnumerable<SelectListItem>)ViewData["ResourcesTypeList"], "Value", "Text", res.ResourcesType)) %>
<input type="submit" value="查资源" />
</form>
<form action="<%= Url.Action("SearchResourceBycode", "Supplier") %>" method="get">
<input type="hidden" name="orderCode" value="<%= Html.Encode(orderCode) %>" />
<input type="hidden" name="type" value="<%= res.ResourcesType %>" />
资源 <%= Html.DropDownList("code", new SelectList((IEnumerable<SelectListItem>)ViewData["ResourcesNameList"], "Value", "Text", res.ResourcesCode)) %>
<input type="submit" value="选择" />
</form>
<% if (!string.IsNullOrEmpty(res.ResourcesCode)) { %>
<form action="<%= Url.Action("AddTeamResource", "Supplier") %>" method="post">
<input type="hidden" name="OrderModel.OrdersCode" value="<%= Html.Encode(orderCode) %>" />
<input type="hidden" name="ResourceCheckModel.OrdersCode" value="<%= Html.Encode(orderCode) %>" />
<input type="hidden" name="ResourceCheckModel.ResourcesCode" value="<%= Html.Encode(res.ResourcesCode) %>" />
<p>资源：<%= Html.Encode(res.ResourcesName) %>　供应商：<%= Html.Encode(res.SupplierName) %>　币种：<%= res.CurrencyName != null ? Html.Encode(res.CurrencyName.Value) : "" %>　底价：<%= res.ReservePrice.ToString("0.00") %></p>
成人 <input type="text" name="ResourceCheckModel.AdultManNum" value="0" />
儿童 <input type="text" name="ResourceCheckModel.ChildNum" value="0" />
老人 <input type="text" name="ResourceCheckModel.OldManNum" value="0" />
应付 <input type="text" name="ResourceCheckModel.TotalPayable" value="<%= Model.ResourceCheckModel.TotalPayable.ToString("0.00") %>" />
<input type="submit" value="保存" />
</form>
<% } %>
