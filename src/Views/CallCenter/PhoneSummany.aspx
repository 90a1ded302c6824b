<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% var call = (string[])Session["MemberCall"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加电话小结</title></head>
<body>
<h1>添加电话小结</h1>
<p>来电 <%= Html.Encode(call[2]) %>　客户 <%= Html.Encode(call[1]) %></p>
<form action="<%= Url.Action("SavePhoneSummany") %>" method="post">
<input type="hidden" name="CrmPhoneSummany.CustomerNum" value="<%= Html.Encode(call[0]) %>" />
<p>客户姓名 <input type="text" name="CrmPhoneSummany.CustomerName" value="<%= Html.Encode(call[1]) %>" /></p>
<p>客户类型 <%= Html.DropDownList("CrmPhoneSummany.CustomerType", (List<SelectListItem>)ViewData["CustomerType"]) %></p>
<p>开始时间 <input type="text" name="CrmPhoneSummany.StartTime" value="<%= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") %>" /> 时长（秒） <input type="text" name="CrmPhoneSummany.TalkTime" value="0" /></p>
<p>业务类型 <%= Html.DropDownList("CrmPhoneSummany.BusinessType", (List<SelectListItem>)ViewData["BusinessTypeList"]) %></p>
<p>产品类型 <%= Html.DropDownList("CrmPhoneSummany.ProductType", (List<SelectListItem>)ViewData["ProductTypeList"]) %></p>
<p>国际线路 <%= Html.DropDownList("CrmPhoneSummany.InternationLine", (List<SelectListItem>)ViewData["InternationLine"]) %>
国内线路 <%= Html.DropDownList("CrmPhoneSummany.InlandLine", (List<SelectListItem>)ViewData["InlandLine"]) %>
自由行 <%= Html.DropDownList("CrmPhoneSummany.FreeWalker", (List<SelectListItem>)ViewData["FreeWalker"]) %></p>
<p>信息来源 <%= Html.DropDownList("CrmPhoneSummany.InforSource", (List<SelectListItem>)ViewData["InforSource"]) %></p>
<p>需求 <textarea name="CrmPhoneSummany.Request"></textarea></p>
<p><input type="submit" value="保存" /></p>
</form>
</body>
</html>
