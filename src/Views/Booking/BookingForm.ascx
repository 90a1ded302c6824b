<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderBookingQModel>" %>
<% var check = (string)ViewData["CheckAction"]; %>
<h2>预订</h2>
<% using (Html.BeginForm(check, "Booking", FormMethod.Get)) { %>
<input type="hidden" name="line_id" value="<%= Html.Encode(Model.line_id) %>" />
<p>出发日期 <input type="text" name="out_date" />（yyyy-MM-dd） <span id="day"></span> <span id="month"></span></p>
<p>成人 <input type="text" name="user_num" value="1" /> 儿童 <input type="text" name="children_num" value="0" /> 老人 <input type="text" name="old_num" value="0" /> 大床数 <input type="text" name="FightRoom" /> 单房差 <input type="text" id="singleprice" value="0" /></p>
<p>联系人（姓名,手机）<input type="text" name="tourist_info" /> 常用联系人（点选加入出行人）<span id="contacts"></span></p>
<p>出行人（每人：姓名,性别1男2女,证件类型,证件号码,手机,类型1成人2儿童3老人,单房1是0否；多人以分号分隔）<br /><textarea name="visitor_info" rows="3" cols="80"></textarea></p>
<p>价格（成人价|儿童价|单房差|总价）<input type="text" name="PriceInfo" /> 保险费用 <input type="text" name="totalInsurancePrice" value="0" /></p>
<p>支付方式 <select name="PayType"><option value="1">现付</option><option value="2">月结</option></select> 全款 <select name="IsSum"><option value="1">是</option><option value="2">否</option></select>
开发票 <select name="IsChoseInvoice"><option value="0">否</option><option value="1">是</option></select> 发票抬头和内容 <input type="text" name="InvoiceInformation" /></p>
<p>保险 <select name="insurance"><option value="">无</option><% foreach (var i in new BELTETRA.Biz.Vacation.ManagerService.InsuranceManageService().GetSubproductList()) { %><option value="<%= Html.Encode(i.SubjoinProductCode) %>"><%= Html.Encode(i.SubjoinProductName) %></option><% } %></select></p>
<p>配送地址 <input type="text" name="DistributionInfo" /> 备注 <input type="text" name="Remark" /></p>
<% if (check == "BookingOrderCheck") { %>
<p>会员积分 <%= Model.MemberPoints %>，等级 <%= Model.MemberLevel %>，旅游卡余额 <span id="balance"><%= Model.TravelCardBalance.ToString("0.00") %></span>
<input type="hidden" name="IsBpoints" value="<%= Model.MemberPoints > 0 ? "1" : "0" %>" /><input type="hidden" name="travelCardBanlance" value="<%= Model.TravelCardBalance %>" /></p>
<p>使用积分 <input type="text" name="usePoints" value="0" /> 使用旅游卡 <input type="text" name="userTravelCardBalance" value="0" /></p>
<% } else if (check == "CBookingOrderCheck") { %>
<p>大客户 <input type="text" id="customer" /> <button type="button" id="findcustomer">查找</button> <select id="customers"></select> （名称,编号,结算方式1现付2月结）<input type="text" name="BigCustomerInfo" readonly="readonly" /></p>
<p>下单人 <input type="text" id="employee" /> <button type="button" id="findemployee">查找</button> <select id="employees"></select></p>
<% } else { %>
<p>客户 <%= Model.DistributorsModel == null ? "（没有来电客户）" : Html.Encode(Model.DistributorsModel.DistributorsCode + " " + Model.DistributorsModel.Name) %>
<input type="hidden" name="DistributorCode" value="<%= Model.DistributorsModel == null ? "" : Html.Encode(Model.DistributorsModel.DistributorsCode) %>" /></p>
<% } %>
<p><input type="submit" value="下一步" /></p>
<% } %>
<% var member = check == "BookingOrderCheck" ? Session["OnLineMember"] as BELTETRA.Model.Member.MemberModel : null; %>
<script src="<%= Url.Content("~/Scripts/BookingForm.js") %>" data-channel="<%= Model.ChannelsType %>" data-advance="<%= Model.HotInformation.AdvanceDays %>" data-account="<%= member == null ? "" : Html.Encode(member.AccountId) %>"></script>
