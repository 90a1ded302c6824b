<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2COrderQModels>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源不存在</title></head>
<body>
<h1>资源不存在：<%= Html.Encode(Model.OrderModel.OrdersCode) %></h1>
<form action="/B2CResource/InsertResourRemark?OrderSource=<%= Model.OrderModel.OrderSource %>" method="post">
<input type="hidden" name="OrdersCode" value="<%= Html.Encode(Model.OrderModel.OrdersCode) %>" />
备注 <textarea name="OperateContent" rows="3" cols="50"></textarea>
<input type="submit" value="确定" />
</form>
<p><a href="/B2CResource/ResourceIndex">返回</a></p>
</body>
</html>
