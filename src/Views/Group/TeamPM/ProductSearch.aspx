<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品经理</title></head>
<body>
<h1>产品（已上线）</h1>
<form method="post" action="/TeamPM/QueryProductPage">
产品编号 <input name="HotInformationModel.InformationCode" /> 产品名称 <input name="HotInformationModel.InformationName" />
<input type="hidden" name="HotInformationModel.State" value="5" /><input type="hidden" name="PagedSetting.PagedIndex" value="1" />
<button type="submit">查询</button>
</form>
<% Html.RenderPartial("/Views/Group/TeamPM/ProductList.ascx", Model); %>
</body>
</html>
