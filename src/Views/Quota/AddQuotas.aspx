<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotQuotaQModel>" %>
<%@ Import Namespace="BELTETRA.Core.Tools" %>
<% var p = Model.ProductModel ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel();
   var sel = Request.QueryString.GetValues("SelResources") ?? new string[0];
   var selQuery = string.Concat(sel.Select(s => "&SelResources=" + Url.Encode(s)));
   var types = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("ResourcesType"); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>批量添加库存</title></head>
<body>
<h1>批量添加库存：<%= Html.Encode(p.InformationName) %></h1>
<% using (Html.BeginForm("SaveQuotas", "Quota", FormMethod.Post)) { %>
<input type="hidden" name="InformationCode" value="<%= Html.Encode(Model.InformationCode) %>" />
<p>渠道编号 <input type="text" name="QuotaModel.ChannelsCode" value="<%= Html.Encode(Request["ChannelsCode"]) %>" /></p>
<p>出发日期 <input type="text" name="StartDate" /> 至 <input type="text" name="EndDate" />（yyyy-MM-dd）</p>
<p>配额 <input type="text" name="QuotaModel.BasicQuota" value="0" /></p>
<p>成人价 <input type="text" name="QuotaModel.AdultSellPrice" value="0" /> 儿童价 <input type="text" name="QuotaModel.ChildSellPrice" value="0" /> 市场参考价 <input type="text" name="QuotaModel.StorePrice" value="0" /></p>
<p id="resources">资源：<% foreach (var s in sel) { %><input type="hidden" name="SelResources" value="<%= Html.Encode(s) %>" /><%= Html.Encode(s) %> <% } %>
<a href="<%= Url.Action("SearchResources") %>?InformationCode=<%= Url.Encode(Model.InformationCode) %>&amp;ChannelsCode=<%= Url.Encode(Request["ChannelsCode"]) %><%= selQuery.Replace("&", "&amp;") %>">选择资源</a></p>
<p>固定资源类型 <select name="Type"><option value="0">任意</option><% foreach (var t in types) { %><option value="<%= t.Key %>"><%= Html.Encode(t.Value) %></option><% } %></select>
<input type="submit" formaction="<%= Url.Action("CheckQuotaResource") %>" value="检查资源" />
<input type="submit" formaction="<%= Url.Action("CheckIsValidQuota") %>" value="检查日期" /></p>
<p><input type="submit" value="添加" /></p>
<% } %>
</body>
</html>
