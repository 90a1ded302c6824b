<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CallCenterQModel>" %>
<% var member = Model.MemberModel ?? new BELTETRA.Model.Member.MemberModel();
   var levels = (List<SelectListItem>)ViewData["CustomerType"] ?? new List<SelectListItem>(); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员来电</title></head>
<body>
<h1>会员来电</h1>
<% if (Model.HelperModel != null) { %><p id="helper">客户：<%= Html.Encode(Model.HelperModel.MemberName.Value) %>　级别：<%= Html.Encode(Model.HelperModel.LevelName.Value) %></p><% } %>
<form action="<%= Url.Action("CallsScreenQuery") %>" method="get">
<input type="hidden" name="loginMobile1" value="" />
<p>姓名 <input type="text" name="Name" value="" /> 手机 <input type="text" name="loginMobile" value="" /> 电话 <input type="text" name="Tel" value="" /> <input type="submit" value="查询会员" /></p>
</form>

<h2><%= member.MemberId == 0 ? "登记会员" : "会员资料" %></h2>
<form id="member" action="<%= Url.Action("SaveMember") %>" method="post">
<input type="hidden" name="MemberModel.MemberId" value="<%= member.MemberId %>" />
<input type="hidden" name="MemberModel.PostCode" value="<%= Html.Encode(member.Mobile) %>" />
<p>会员编号 <%= Html.Encode(member.MemCode) %></p>
<p>姓名 <input type="text" name="MemberModel.CnName" value="<%= Html.Encode(member.CnName) %>" /></p>
<p>手机 <input type="text" name="MemberModel.Mobile" value="<%= Html.Encode(member.Mobile) %>" /></p>
<p>电话 <input type="text" name="MemberModel.Tel" value="<%= Html.Encode(member.Tel) %>" /></p>
<p>邮箱 <input type="text" name="MemberModel.Email" value="<%= Html.Encode(member.Email) %>" /></p>
<p>昵称 <input type="text" name="MemberModel.LoginName" value="<%= Html.Encode(member.LoginName) %>" /></p>
<p>级别 <select name="MemberModel.LevelId">
<% foreach (var item in levels) { %><option value="<%= item.Value %>"<%= item.Value == member.LevelId.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(item.Text) %></option><% } %>
</select></p>
<p><input type="submit" value="保存" /></p>
</form>
<form action="<%= Url.Action("CheckDataIsExists") %>" method="get"><p>手机是否已登记 <input type="text" name="value" placeholder="手机号码,mobile" /> <input type="submit" value="检查" /></p></form>

<% if (member.MemberId > 0) { %>
<p><a href="<%= Url.Action("ModifyPhoneSummary") %>">添加电话小结</a>
<a href="<%= Url.Action("ToAddMemPassenger", new { AccountId = member.AccountId, Mobile = member.Mobile }) %>">添加联系人</a></p>

<h2>电话小结</h2>
<div class="panel"><% Html.RenderPartial("PhoneSummaryList", Model); %></div>
<h2>历史订单</h2>
<div class="panel"><% Html.RenderPartial("OldOrderList", Model); %></div>
<h2>联系人</h2>
<div class="panel"><% Html.RenderPartial("MemPassengerList", Model); %></div>
<h2>积分</h2>
<div class="panel"><% Html.RenderPartial("MemPointsEventList", Model); %></div>
<form action="<%= Url.Action("AddMemberPointsEvent") %>" method="post">
<input type="hidden" name="MemAccountModel.AccountId" value="<%= Html.Encode(member.AccountId) %>" />
<p>增加积分 <input type="text" name="HisMemberPointsEventModel.Points" /> 来源 <%= Html.DropDownList("HisMemberPointsEventModel.EventSource", (List<SelectListItem>)ViewData["AddPointEventSource"]) %>
备注 <input type="text" name="HisMemberPointsEventModel.Remark" /> <input type="submit" value="增加" /></p>
</form>
<form action="<%= Url.Action("ReduceMemberPointsEvent") %>" method="post">
<input type="hidden" name="MemAccountModel.AccountId" value="<%= Html.Encode(member.AccountId) %>" />
<p>扣减积分 <input type="text" name="HisMemberPointsEventModel.Points" /> 原因 <%= Html.DropDownList("HisMemberPointsEventModel.EventSource", (List<SelectListItem>)ViewData["ReducePointEventSource"]) %>
备注 <input type="text" name="HisMemberPointsEventModel.Remark" /> <input type="submit" value="扣减" /></p>
</form>
<h2>旅游卡</h2>
<div class="panel"><% Html.RenderPartial("MemTravelCardExpendHistoryList", Model); %></div>
<form action="<%= Url.Action("AddTravelCardExpendHistory") %>" method="post">
<input type="hidden" name="MemTravelCardExpendHistoryModel.AccountId" value="<%= Html.Encode(member.AccountId) %>" />
<input type="hidden" name="MemTravelCardExpendHistoryModel.Mobile" value="<%= Html.Encode(member.Mobile) %>" />
<p>产品 <%= Html.DropDownList("MemTravelCardExpendHistoryModel.ProductType", (List<SelectListItem>)ViewData["ProductTypeTravelCard"]) %>
金额（消费填负数） <input type="text" name="MemTravelCardExpendHistoryModel.UsedCardPrice" />
备注 <input type="text" name="MemTravelCardExpendHistoryModel.Remark" /> <input type="submit" value="扣款" /></p>
</form>
<script>
document.addEventListener("click", function (e) {
    var link = e.target.closest(".panel a.page");
    if (!link) return;
    e.preventDefault();
    fetch(link.href, { headers: { "X-Requested-With": "XMLHttpRequest" } }).then(function (r) { return r.text(); }).then(function (html) {
        link.closest(".panel").innerHTML = html;
    });
});
</script>
<% } %>
</body>
</html>
