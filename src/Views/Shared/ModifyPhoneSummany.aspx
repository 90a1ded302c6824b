<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.PhoneSummanyQModel>" %>
<% var s = Model.PhoneSummany ?? new BELTETRA.NewModels.Model.Vacation.CrmPhoneSummanyModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>电话小结</title></head>
<body>
<h1>电话小结 <%= Html.Encode(s.SummanyCode) %></h1>
<p>主呼 <%= Html.Encode(s.LordsCall) %>　被呼 <%= Html.Encode(s.CalledNumber) %>　开始 <%= s.StartTime %>　时长 <%= s.TalkTime %> 秒　坐席 <%= Html.Encode(s.StaffName) %></p>
<form action="<%= Url.Action("ModifyPhoneSummany") %>" method="post">
<input type="hidden" name="PhoneSummany.SummanyCode" value="<%= Html.Encode(s.SummanyCode) %>" />
<input type="hidden" name="phonePageId" value="<%= Html.Encode(Model.phonePageId) %>" />
<p>客户姓名 <input type="text" name="PhoneSummany.CustomerName" value="<%= Html.Encode(s.CustomerName) %>" /></p>
<p>客户类型 <%= Html.DropDownList("PhoneSummany.CustomerType", (List<SelectListItem>)ViewData["CustomerType"]) %></p>
<p>业务类型 <%= Html.DropDownList("PhoneSummany.BusinessType", (List<SelectListItem>)ViewData["BusinessTypeCall"]) %></p>
<p>产品类型 <%= Html.DropDownList("PhoneSummany.ProductType", (List<SelectListItem>)ViewData["ProductTypeCall"]) %></p>
<p>国际线路 <%= Html.DropDownList("PhoneSummany.InternationLine", (List<SelectListItem>)ViewData["InternationLine"]) %>
国内线路 <%= Html.DropDownList("PhoneSummany.InlandLine", (List<SelectListItem>)ViewData["InlandLine"]) %>
自由行 <%= Html.DropDownList("PhoneSummany.FreeWalker", (List<SelectListItem>)ViewData["FreeWalker"]) %></p>
<p>信息来源 <%= Html.DropDownList("PhoneSummany.InforSource", (List<SelectListItem>)ViewData["InforSource"]) %></p>
<p>需求 <textarea name="PhoneSummany.Request"><%= Html.Encode(s.Request) %></textarea></p>
<p><input type="submit" value="保存" /></p>
</form>
</body>
</html>
