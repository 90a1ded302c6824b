<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>配额查看</title></head>
<body>
<h1>配额查看</h1>
<form method="post" action="/TeamSearch/SearchTeamPage">
团号 <input name="TeamGroupModel.TramNum" /> 产品编号 <input name="TeamGroupModel.ProductCode" /> 产品名称 <input name="TeamGroupModel.ProductName" />
线路类别 <%= Html.DropDownList("TeamGroupModel.RouteType", (IEnumerable<SelectListItem>)ViewData["LineClassList"]) %>
是否成团 <%= Html.DropDownList("TeamGroupModel.TramState", (IEnumerable<SelectListItem>)ViewData["TramStateList"]) %>
产品类型 <%= Html.DropDownList("TeamGroupModel.ProductType", (IEnumerable<SelectListItem>)ViewData["ProductTypeList"]) %>
出团日期 <input name="TeamGroupModel.StateDate" /> 至 <input name="TeamGroupModel.EndDate" />
回团日期 <input name="TeamGroupModel.BackStateDate" /> 至 <input name="TeamGroupModel.BackEndDate" />
产品经理 <input name="TeamGroupModel.PManageUserName" value="<%: Model.TeamGroupModel.PManageUserName %>" />
<input type="hidden" name="PagedSetting.PagedIndex" value="1" /><input type="hidden" name="PagedSetting.PagedSize" value="10" />
<button type="submit">查询</button>
</form>
<form method="get" action="/TeamSearch/SearchTeamPageExcel">
团号 <input name="TramNum" /> 产品编号 <input name="ProductCode" /> 出团日期 <input name="StateDate" /> 至 <input name="EndDate" />
产品经理 <input name="PManageUserName" value="<%: Model.TeamGroupModel.PManageUserName %>" />
<button type="submit">导出 Excel</button>
</form>
<% Html.RenderPartial("/Views/Group/TeamPM/ProTeamList.ascx", Model); %>
</body>
</html>
