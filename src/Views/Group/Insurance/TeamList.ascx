<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<% Html.RenderPartial("/Views/Group/TeamSearch/TeamRows.ascx", Model.TeamGroupList, new ViewDataDictionary { { "TeamLink", "/Insurance/QueryTeamModel?teamCode=" }, { "PageLink", "/Insurance/QueryTeam?PagedSetting.PagedIndex=" } }); %>
