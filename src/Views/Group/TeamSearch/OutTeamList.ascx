<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamSearchQModel>" %>
<% Html.RenderPartial("/Views/Group/TeamSearch/TeamRows.ascx", Model.TeamGroupList, new ViewDataDictionary { { "TeamLink", "/TeamOperation/QueryTeamModel?teamCode=" }, { "PageLink", "/TeamSearch/QueryTeamPage?isRole=3&PagedSetting.PagedIndex=" } }); %>
