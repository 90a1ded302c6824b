<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>团队保险</title></head>
<body>
<h1>团队保险</h1>
<form method="post" action="/Insurance/QueryTeam">
团号 <input name="TeamGroupModel.TramNum" /> 产品编号 <input name="TeamGroupModel.ProductCode" /> 出团日期 <input name="TeamGroupModel.StateDate" /> 至 <input name="TeamGroupModel.EndDate" />
<input type="hidden" name="PagedSetting.PagedIndex" value="1" />
<button type="submit">查询</button>
</form>
<% Html.RenderPartial("/Views/Group/Insurance/TeamList.ascx", Model); %>
</body>
</html>
