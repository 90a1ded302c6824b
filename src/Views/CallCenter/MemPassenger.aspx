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
<p>证件号码 <input type="text" name="MemPassengerModel.CardNum" value="<%= Html.Encode(p.CardNum) %>" /></p>
<p><input type="submit" value="保存" /> <a href="<%= Url.Action("CallsScreen", new { loginMobile1 = "", loginMobile = p.IDCard }) %>">返回会员</a></p>
</form>
</body>
</html>
