<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var o = Model.OrdersModel;
   var print = "OrdersCode=" + Url.Encode(o.OrdersCode) + "&LinkManName=" + Url.Encode(o.LinkManName) + "&TeamNum=" + Url.Encode(o.TeamNum) + "&PeopleCount=" + o.PeopleCount
       + "&TotalAccounts=" + o.TotalAccounts + "&FrontMoney=" + o.FrontMoney + "&ProductName=" + Url.Encode(Model.ProductName) + "&Debt=" + Model.Debt + "&CTotalAccounts=" + Url.Encode(Model.TotalAccounts)
       + "&MakeDate=" + Url.Encode(Model.MakeDate) + "&LeaveDate=" + Url.Encode(Model.LeaveDate) + "&TotalPaid=" + (o.TotalPaid ?? 0) + "&DistributorName=" + Url.Encode(o.DistributorName)
       + "&ProductCode=" + Url.Encode(Model.ProductCode) + "&TramName=" + Url.Encode(Model.TeamGroupModel.TramName); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>出团通知书</title></head>
<body>
<h1>出团通知书</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/NoticeHead.ascx", Model); %>
<form action="/TeamOperation/FinalPayTimeChange" method="post">
<input type="hidden" name="LeaveDate" value="<%: Model.LeaveDate %>" /><input type="hidden" name="AdvanceDays" value="<%: Model.AdvanceDays %>" />
<p>余款付款时限（小时）<input type="text" name="PayTimeDays" value="24" /> <input type="submit" value="检查是否早于最晚付款时间" /></p>
</form>
<form action="/TeamOperation/PrintBill" method="get">
<% foreach (var pair in print.Split('&')) { var kv = pair.Split('='); %><input type="hidden" name="<%: kv[0] %>" value="<%: HttpUtility.UrlDecode(kv[1]) %>" /><% } %>
<p>余款最晚付款时间 <input type="text" name="PayTimeDays" value="<%: DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") %>" /> <input type="submit" value="打印余款账单" /></p>
</form>
<form action="/TeamOperation/SaveTours" method="post" enctype="multipart/form-data">
<input type="hidden" name="OrdersModel.OrdersCode" value="<%: o.OrdersCode %>" /><input type="hidden" name="OrdersModel.TeamNum" value="<%: o.TeamNum %>" />
<input type="hidden" name="ProductCode" value="<%: Model.ProductCode %>" /><input type="hidden" name="LeaveDate" value="<%: Model.LeaveDate %>" /><input type="hidden" name="Debt" value="<%: Model.Debt %>" />
<p>出团通知书（Word）<input type="file" name="fileUploadTours" /></p>
<p>余款账单（Word，有尾款时必传）<input type="file" name="fileUploadBill" /></p>
<p><input type="submit" value="上传并发送" /></p>
</form>
<p><a href="/TeamOperation/PrintOutGroup?code=<%: Url.Encode(o.OrdersCode) %>">下载出团通知书</a> <a href="/TeamOperation/BalanceBilling?code=<%: Url.Encode(o.OrdersCode) %>">下载余款账单</a>
<a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(o.TeamNum) %>">返回团队</a></p>
</body>
</html>
