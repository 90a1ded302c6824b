<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.GroupQModel.TeamOperationQModel>" %>
<% var o = Model.OrdersModel;
   var print = "OrdersCode=" + Url.Encode(o.OrdersCode) + "&LinkManName=" + Url.Encode(o.LinkManName) + "&TeamNum=" + Url.Encode(o.TeamNum) + "&PeopleCount=" + o.PeopleCount
       + "&TotalAccounts=" + o.TotalAccounts + "&FrontMoney=" + o.FrontMoney + "&ProductName=" + Url.Encode(Model.ProductName) + "&Debt=" + Model.Debt + "&CTotalAccounts=" + Url.Encode(Model.TotalAccounts)
       + "&MakeDate=" + Url.Encode(Model.MakeDate) + "&LeaveDate=" + Url.Encode(Model.LeaveDate) + "&TotalPaid=" + (o.TotalPaid ?? 0) + "&DistributorName=" + Url.Encode(o.DistributorName)
       + "&ProductCode=" + Url.Encode(Model.ProductCode) + "&TramName=" + Url.Encode(Model.TeamGroupModel.TramName); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>成团通知书</title></head>
<body>
<h1>成团通知书</h1>
<% Html.RenderPartial("/Views/Group/TeamOperation/NoticeHead.ascx", Model); %>
<p><a href="/TeamOperation/PrintClustering?<%: print %>">打印成团通知书</a> <a href="/TeamOperation/PrintZTGroup?code=<%: Url.Encode(o.OrdersCode) %>">下载已上传的成团通知书</a></p>
<form action="/TeamOperation/SaveCreateClustering" method="post" enctype="multipart/form-data">
<input type="hidden" name="OrdersModel.OrdersCode" value="<%: o.OrdersCode %>" /><input type="hidden" name="OrdersModel.TeamNum" value="<%: o.TeamNum %>" />
<input type="hidden" name="ProductCode" value="<%: Model.ProductCode %>" /><input type="hidden" name="LeaveDate" value="<%: Model.LeaveDate %>" />
<p>成团通知书（Word）<input type="file" name="fileUpload" /> <input type="submit" value="上传并发送" /></p>
</form>
<p><a href="/TeamOperation/QueryTeamModel?teamCode=<%: Url.Encode(o.TeamNum) %>">返回团队</a></p>
</body>
</html>
