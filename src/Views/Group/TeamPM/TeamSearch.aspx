<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品的团</title></head>
<body>
<% var t = Model.TeamGroupModel; %>
<h1><%: t.ProductCode %> <%: t.ProductName %> 的团</h1>
<p id="product">出发城市：<%: t.DepartcityValue == null ? "" : t.DepartcityValue.Value %> 类型：<%: t.TypeValue == null ? "" : t.TypeValue.Value %>
线路类别：<%: t.LineClassValue == null ? "" : t.LineClassValue.Value %> 行程天数：<%: t.TravelDays %></p>
<% Html.RenderPartial("/Views/Group/TeamPM/TeamList.ascx", Model); %>
</body>
</html>
