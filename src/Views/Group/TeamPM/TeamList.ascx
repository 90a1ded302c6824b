<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamPMQModel>" %>
<% Html.RenderPartial("/Views/Group/TeamSearch/TeamRows.ascx", Model.TeamGroupList, new ViewDataDictionary { { "TeamLink", "/TeamPM/QueryTeamModel?teamCode=" },
       { "PageLink", "/TeamPM/QueryTeamListPage?productCode=" + Url.Encode(Model.TeamGroupModel.ProductCode) + "&PagedSetting.PagedIndex=" } }); %>
