<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamTicketQModel>" %>
<% var tour = Model.TourServiceModel ?? new BELTETRA.NewModels.Model.Vacation.TourServiceModel(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>地接名单</title></head>
<body>
<h1>地接名单 <%: Model.TeamGroupModel.TramNum %></h1>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketHead.ascx", Model); %>
<% Html.RenderPartial("/Views/Group/TeamTicket/TicketRows.ascx", Model); %>
<form action="/TeamTicket/Tour_Manager" method="post">
<input type="hidden" name="TeamGroupModel.TramNum" value="<%: Model.TeamGroupModel.TramNum %>" />
<p>地接：航班号 <input type="text" name="TourServiceModel.FilgthNumber" value="<%: tour.FilgthNumber %>" />
备注 <input type="text" name="TourServiceModel.Remark" value="<%: tour.Remark %>" size="60" />
<input type="submit" value="保存" /></p>
</form>
<p id="tour">航班号：<%: tour.FilgthNumber %>；备注：<%: tour.Remark %><%: Model.TourServiceModel == null ? "" : "（" + tour.CreatedDate.ToString("yyyy-MM-dd HH:mm") + " 录入）" %></p>
</body>
</html>
