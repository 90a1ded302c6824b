<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.HotMergeProductModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改打包产品</title></head>
<body>
<h1>修改打包产品</h1>
<% var m = Model;
   var citys = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("Departcity"); %>
<% using (Html.BeginForm("SaveMergeProduct", "MergeProduct", FormMethod.Post)) { %>
<input type="hidden" name="MergeProCode" value="<%= Html.Encode(m.MergeProCode) %>" />
<p>编号 <%= Html.Encode(m.MergeProCode) %></p>
<p>名称 <input type="text" name="MergeProName" value="<%= Html.Encode(m.MergeProName) %>" /></p>
<p>出发城市 <select name="Departcity">
<% foreach (var item in citys) { %><option value="<%= item.Key %>"<%= item.Key == m.Departcity ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Value) %></option><% } %>
</select></p>
<p>打包的产品编号（逗号分隔） <input type="text" name="InformationCodes" size="60" value="<%= Html.Encode(m.InformationCodes) %>" /></p>
<p>说明 <textarea name="Description" rows="6" cols="60"><%= Html.Encode(m.Description) %></textarea></p>
<p>状态 <select name="IsValid"><option value="1">有效</option><option value="0"<%= m.IsValid == 0 ? " selected=\"selected\"" : "" %>>无效</option></select></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("SearchMergeProduct") %>">返回列表</a></p>
<% } %>
</body>
</html>
