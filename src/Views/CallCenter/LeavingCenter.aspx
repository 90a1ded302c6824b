<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>离席查询</title></head>
<body>
<h1>离席查询</h1>
<form action="<%= Url.Action("LeavingQuery") %>" method="get">
<p>工号 <input type="text" name="LeavingReportModel.StaffNo" /> 姓名 <input type="text" name="LeavingReportModel.StaffName" />
事由 <%= Html.DropDownList("LeavingReportModel.LeavingSubject", (List<SelectListItem>)ViewData["LeavingReportList"]) %>
从 <input type="text" name="LeavingReportModel.LeavingDateBeginTime" placeholder="yyyy-MM-dd" /> 到 <input type="text" name="LeavingReportModel.LeavingDateEndTime" placeholder="yyyy-MM-dd" />
<input type="submit" value="查询" /></p>
</form>
<form action="<%= Url.Action("CreateLeaveExcel") %>" method="get">
<p>导出：工号 <input type="text" name="StaffNo" /> 姓名 <input type="text" name="StaffName" />
事由 <%= Html.DropDownList("LeavingSubject", (List<SelectListItem>)ViewData["LeavingReportList"]) %>
从 <input type="text" name="LeavingDateBegin" placeholder="yyyy-MM-dd" /> 到 <input type="text" name="LeavingDateEnd" placeholder="yyyy-MM-dd" />
<input type="submit" value="导出 Excel" /></p>
</form>
<% Html.RenderPartial("LeavingList", Model); %>
</body>
</html>
