<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.Model.Vacation.VtOrdersModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源确认存在</title></head>
<body>
<form method="post">
<p>确认订单 <%= Html.Encode(Model.OrdersCode) %>（<%= Html.Encode(Model.ProduceName) %>）的资源存在？</p>
<p><input type="submit" value="确认" /></p>
</form>
</body>
</html>
