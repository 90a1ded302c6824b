<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<string>" %>
<form method="post" action="/TeamSearch/QueryTeamPage?isRole=<%: Model %>">
团号 <input name="TeamGroupModel.TramNum" /> 产品编号 <input name="TeamGroupModel.ProductCode" /> 产品名称 <input name="TeamGroupModel.ProductName" />
线路类别 <%= Html.DropDownList("TeamGroupModel.RouteType", (IEnumerable<SelectListItem>)ViewData["LineClassList"]) %>
是否成团 <%= Html.DropDownList("TeamGroupModel.TramState", (IEnumerable<SelectListItem>)ViewData["TramStateList"]) %>
出团日期 <input name="TeamGroupModel.StateDate" /> 至 <input name="TeamGroupModel.EndDate" />
<input type="hidden" name="PagedSetting.PagedIndex" value="1" /><input type="hidden" name="PagedSetting.PagedSize" value="10" />
<button type="submit">查询</button>
</form>
