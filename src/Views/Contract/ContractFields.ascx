<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.CommContractQModel>" %>
<% var c = Model.Contract;
   var xml = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
   var isNew = string.IsNullOrEmpty(c.ContractCode); %>
<% if (!isNew) { %><input type="hidden" name="Contract.ContractCode" value="<%= Html.Encode(c.ContractCode) %>" /><p>合同编号 <%= Html.Encode(c.ContractCode) %></p><% } %>
<input type="hidden" name="Contract.DistributorsCode" value="<%= Html.Encode(c.DistributorsCode) %>" />
<input type="hidden" name="Contract.ContractType" value="<%= c.ContractType %>" />
<p><%= c.ContractType == 1 ? "供应商" : "客户" %> <%= Html.Encode(Model.Name) %>（<%= Html.Encode(c.DistributorsCode) %>）</p>
<p>合同名称 <input type="text" name="Contract.ContractName" value="<%= Html.Encode(c.ContractName) %>" /></p>
<p>结算方式 <select name="Contract.RecType">
<% foreach (var item in xml.GetDictionaryList("RecType")) { %><option value="<%= item.Key %>"<%= item.Key == c.RecType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Value) %></option><% } %>
</select><% if (c.RecTypeValue != null) { %> 当前：<%= Html.Encode(c.RecTypeValue.Value) %><% } %></p>
<p>币种 <select name="Contract.Currency">
<% foreach (var item in xml.GetDictionaryList("Currency")) { %><option value="<%= item.Key %>"<%= item.Key == c.Currency.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Value) %></option><% } %>
</select><% if (c.CurrencyValue != null) { %> 当前：<%= Html.Encode(c.CurrencyValue.Value) %><% } %></p>
<% if (c.ContractType == 1) { %>
<p>付款方式 <select name="Contract.SettledType">
<% foreach (var item in xml.GetDictionaryList("SettledType")) { %><option value="<%= item.Key %>"<%= item.Key == (isNew ? "4" : c.SettledType.ToString()) ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Value) %></option><% } %>
</select></p>
<p>开户银行 <input type="text" name="Contract.BankAccount" value="<%= Html.Encode(c.BankAccount) %>" />
结算户名 <input type="text" name="Contract.SettledAccount" value="<%= Html.Encode(c.SettledAccount) %>" />
结算账号 <input type="text" name="Contract.SettledNum" value="<%= Html.Encode(c.SettledNum) %>" /></p>
<% } %>
<p>开始日期 <input type="text" name="Contract.StartDate" value="<%= isNew ? "" : c.StartDate.ToString("yyyy-MM-dd") %>" placeholder="yyyy-MM-dd" /></p>
<p>结束日期 <input type="text" name="Contract.EndDate" value="<%= isNew ? "" : c.EndDate.ToString("yyyy-MM-dd") %>" placeholder="yyyy-MM-dd" /></p>
<% if (isNew) { %>
<p>状态 <select name="Contract.State"><option value="0">有效</option><option value="1">无效</option></select></p>
<p>合同附件 <input type="file" name="fileUpload" /></p>
<% } else { %>
<p>状态 <%= c.State == 0 ? "有效" : "无效" %><% if (!string.IsNullOrEmpty(c.ContractPath)) { %>，<a href="<%= Html.Encode(c.ContractPath) %>">附件</a><% } %></p>
<% } %>
