<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.CrmMemberQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员审核</title></head>
<body>
<h1>会员审核</h1>
<% using (Html.BeginForm("GetCrmMemberInfo", "CrmMember", FormMethod.Get)) { %>
<p>会员编号 <%= Html.TextBox("MemCode") %>
姓名 <%= Html.TextBox("Name") %>
手机 <%= Html.TextBox("Mobile") %>
会员状态 <%= Html.DropDownList("State", (IEnumerable<SelectListItem>)ViewData["State"]) %>
会员来源 <%= Html.DropDownList("MemSource", (IEnumerable<SelectListItem>)ViewData["CrmMemSource"]) %>
<input type="submit" value="查询" /></p>
<% } %>
</body>
</html>
