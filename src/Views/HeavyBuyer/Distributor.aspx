<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.DistributorsQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>大客户</title></head>
<body>
<h1>大客户</h1>
<% using (Html.BeginForm("QueryHeavyBuyerList", "HeavyBuyer", FormMethod.Get)) { %>
<p>名称 <%= Html.TextBox("Distributor.Name") %>
<label><input type="checkbox" name="IsMe" value="true" />只看我添加的</label>
<input type="submit" value="查询" /></p>
<% } %>
<% Html.RenderPartial("~/Views/HeavyBuyer/DistributorList.ascx", Model); %>
</body>
</html>
