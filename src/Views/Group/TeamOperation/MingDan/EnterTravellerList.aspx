<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>录入名单</title></head>
<body>
<h1>录入名单</h1>
<form action="/NameList/EnterSaveTraveller" method="post">
<p>姓名 <input type="text" name="TravellerName" /> 拼音 <input type="text" name="TravellerSpell" /> 姓 <input type="text" name="Xing" /> 名 <input type="text" name="Ming" /></p>
<p>性别 <select name="TravellerSex"><% foreach (var item in (List<SelectListItem>)ViewData["Sex"]) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
出生日期 <input type="text" name="TravellerBirthday" /> 出生地 <input type="text" name="Birthplace" /></p>
<p>证件类型 <select name="CardType"><% foreach (var item in (List<SelectListItem>)ViewData["CardType"]) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %></select>
证件号 <input type="text" name="CardNum" /> 签发地 <input type="text" name="IssueAt" /> 签发日期 <input type="text" name="IssueDate" /></p>
<p><input type="submit" value="加入名单" /></p>
</form>
</body>
</html>
