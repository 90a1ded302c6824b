<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var p = Model.MemPassengerModel ?? new BELTETRA.NewModels.Model.Member.Mem_PassengerModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>联系人</title></head>
<body>
<h1><%= p.PassengerId == 0 ? "添加联系人" : "修改联系人" %></h1>
<form action="<%= Url.Action(p.PassengerId == 0 ? "AddMem_Passenger" : "ModifyMem_Passenger") %>" method="post">
<input type="hidden" name="MemPassengerModel.PassengerId" value="<%= p.PassengerId %>" />
<input type="hidden" name="MemPassengerModel.AccountId" value="<%= Html.Encode(p.AccountId) %>" />
<input type="hidden" name="MemPassengerModel.IDCard" value="<%= Html.Encode(p.IDCard) %>" />
<p>姓名 <input type="text" name="MemPassengerModel.Name" value="<%= Html.Encode(p.Name) %>" /></p>
<p>手机 <input type="text" name="MemPassengerModel.Mobile" value="<%= Html.Encode(p.Mobile) %>" /></p>
<p>身份证号 <input type="text" name="MemPassengerModel.CardNum" value="<%= Html.Encode(p.CardNum) %>" /></p>
<p>性别 <select name="MemPassengerModel.Sex"><option value=""></option><option value="1"<%= p.Sex == 1 ? " selected=\"selected\"" : "" %>>男</option><option value="2"<%= p.Sex == 2 ? " selected=\"selected\"" : "" %>>女</option></select>
生日 <input type="text" name="MemPassengerModel.Birthday" value="<%= p.Birthday == null ? "" : p.Birthday.Value.ToString("yyyy-MM-dd") %>" />（yyyy-MM-dd）</p>
<p>证件类型 <select name="MemPassengerModel.CertifyType"><option value=""></option><% foreach (var item in BELTETRA.Core.Dictionary.FindDictionary("CardType")) { %><option value="<%= item.Value %>"<%= item.Value == p.CertifyType.ToString() ? " selected=\"selected\"" : "" %>><%= item.Text %></option><% } %></select>
证件号码 <input type="text" name="MemPassengerModel.CertifyNo" value="<%= Html.Encode(p.CertifyNo) %>" /> 护照号码 <input type="text" name="MemPassengerModel.HuZhaoCard" value="<%= Html.Encode(p.HuZhaoCard) %>" /></p>
<p>电话 <input type="text" name="MemPassengerModel.Tel" value="<%= Html.Encode(p.Tel) %>" /> 邮箱 <input type="text" name="MemPassengerModel.Email" value="<%= Html.Encode(p.Email) %>" /></p>
<p>地址 <input type="text" name="MemPassengerModel.Address" value="<%= Html.Encode(p.Address) %>" /></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("CallsScreen", new { loginMobile1 = "", loginMobile = p.IDCard }) %>">返回会员</a></p>
</form>
</body>
</html>
