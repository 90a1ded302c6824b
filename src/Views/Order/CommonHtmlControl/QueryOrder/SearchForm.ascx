<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder>" %>
<form action="/<%= Model.Action %>/SearchOrder" method="post">
订单号 <input name="OrdersCode" /> 产品 <input name="ProduceName" /> 联系人 <input name="LinkManName" /> 手机 <input name="LinkManMobile" /> 团号 <input name="TeamNum" />
订单状态 <%= Html.DropDownList("OrderState", (List<SelectListItem>)ViewData["OrderStateType"], "不限") %>
付款状态 <%= Html.DropDownList("PayState", (List<SelectListItem>)ViewData["PayState"], "不限") %>
支付方式 <%= Html.DropDownList("PayType", (List<SelectListItem>)ViewData["PayType"], "不限") %><br />
下单日期 <input name="CreateDate1" /> 至 <input name="CreateDate2" />
出发日期 <input name="CreateDate3" /> 至 <input name="CreateDate4" />
最晚付款 <input name="CreateDate5" /> 至 <input name="CreateDate6" />
<input type="hidden" name="PagedIndex" value="1" /><input type="submit" value="查询" />
</form>
