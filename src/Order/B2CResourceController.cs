/*
 * Handles the resource role's side of B2C orders: tabbed list pages, an order search, and the
 * state changes a resource handler makes on one order identified by the inherited code. Each state
 * change combines an operation record and InsertOrderGet with ClearOrderAllGet and
 * UpdateOrderOperateState on the main order, in an order that differs per action. ModifyOrder and
 * ManageOrder render one page whose buttons ShowButton builds as HTML in ViewData["ShowBtn"] from
 * the order's state. Those buttons lead back to ResourceYesExist, ResourceNOExist, ClearBit and
 * ExamineOrder. List actions page by 10 and stamp ControllerName into the model's Action before
 * rendering shared partial views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Pager;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core.Web;

using BELTETRA.Core;
using Parameter = System.Web.UI.WebControls.Parameter;

namespace Vacation.Controllers.Order
{
    /// <summary>
    /// B2C资源角色订单操作
    /// </summary>
    public class B2CResourceController : B2CController
    {
        /// <summary>
        /// Used both as the inherited Action and as every query model's Action, so changing it
        /// changes both.
        /// </summary>
        protected string ControllerName = "B2CResource";
        private TeamOPManagerService _SerteamOpManage = new TeamOPManagerService();
        private SupplierManageService _SerSupplier;
        private VtOrdersService _SerOrders;


        /// <summary>
        /// Sets the inherited Action to ControllerName and creates the supplier and order services.
        /// _SerteamOpManage is created by its field initializer instead.
        /// </summary>
        public B2CResourceController()
        {
            Action = ControllerName;
            _SerSupplier = new SupplierManageService();
            _SerOrders = new VtOrdersService();
        }

        #region 订单处理
        /// <summary>
        /// 修改订单
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            // ShowButton runs before the view is built. It fills ViewData["ShowBtn"] and
            // Session["Url"] and returns the order model that the view renders.
            return View(ViewPath + "ModifyResourceOrder.aspx", ShowButton());
        }

        #endregion

        #region 订单查询
        /// <summary>
        /// 资源角色角色订单查询页面初始化
        /// </summary>
        /// <returns></returns>
        public ActionResult ResourceIndex()
        {
            DictionaryBindData();
            var _model = new B2CQueryOrder();
            _model.Action = ControllerName;
            // Every tab starts on page 1 with 10 rows, matching the page size the later paging
            // actions use.
            _model.OrderList = this._SerOrderservice.GetProcessingResourceOrdersList(1, 10);
            _model.SettlementOrderList = this._SerOrderservice.GetSettlementOrdersList(1, 10);
            // The disposal and complete lists are filtered by the logged-in user's EmployeeId; the
            // processing, settlement and clear lists are not.
            _model.DisposalOrderList = this._SerOrderservice.GetDisposalResourceOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            // The search tab starts as an empty PagedList and shows no rows until SearchOrder is
            // posted.
            _model.QueryOrderList = new PagedList<VtOrdersModel>();
            _model.CompleteOrderList = this._SerOrderservice.GetCompleteResourceOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            _model.ClearOrderList = this._SerOrderservice.GetClearOrdersList(1, 10);
            return View(ViewPath + "ResourceIndex.aspx", _model);
        }


        /// <summary>
        /// 清位订单列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ClearOrderSetPage(int PagedIndex)
        {
            var _model = new B2CQueryOrder();
            _model.Action = ControllerName;
            // With 10 rows per page, PagedIndex 2 returns rows 11 to 20 of the clear list.
            _model.ClearOrderList = this._SerOrderservice.GetClearOrdersList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/ClearBit.ascx", _model);
        }

        /// <summary>
        /// 处理中的订单列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public override ActionResult ProcessingOrderSetPage(int PagedIndex)
        {
            var _model = new B2CQueryOrder();
            _model.Action = ControllerName;
            _model.OrderList = this._SerOrderservice.GetProcessingResourceOrdersList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", _model);
        }

        /// <summary>
        /// 财务结款订单
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SettlementOrderSetPage(int PagedIndex)
        {
            var _model = new B2CQueryOrder();
            _model.Action = ControllerName;
            _model.SettlementOrderList = this._SerOrderservice.GetSettlementOrdersList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/SettlementOrdersList.ascx", _model);
        }

        /// <summary>
        /// 订单处理
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public override ActionResult DisposalOrderSetPage(int PagedIndex)
        {
            var _model = new B2CQueryOrder();
            _model.Action = ControllerName;
            // Filtered by the current user's EmployeeId, in the same way as the disposal list in
            // ResourceIndex.
            _model.DisposalOrderList = this._SerOrderservice.GetDisposalResourceOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", _model);
        }


        /// <summary>
        /// 已完成订单列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public override ActionResult CompleteSetPage(int PagedIndex)
        {
            var _model = new B2CQueryOrder();
            _model.Action = ControllerName;
            _model.CompleteOrderList = this._SerOrderservice.GetCompleteResourceOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", _model);
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="_model">查询条件</param>
        /// <returns></returns>
        public override ActionResult SearchOrder(VtOrdersModel _model, int PagedIndex)
        {
            var outList = new B2CQueryOrder();
            outList.Action = ControllerName;
            // Enum and numeric fields are turned into text with ToString, because this Parameter
            // (the WebControls type aliased above) takes its value as a string.
            Parameter[] _paramter = new Parameter[]
                {
                    new Parameter("OrdersCode", DbType.String,_model.OrdersCode),
                    new Parameter("OrderState",DbType.Int32,_model.OrderState.ToString()),
                    new Parameter("PayState",DbType.Int32,_model.PayState.ToString()),
                    new Parameter("PayType",DbType.Int32,_model.PayType.ToString()),
                    new Parameter("LinkManName",DbType.String,_model.LinkManName),
                    new Parameter("LinkManMobile",DbType.String,_model.LinkManMobile),
                    new Parameter("TeamNum",DbType.String,_model.TeamNum),
                    new Parameter("OrderSource",DbType.String,_model.OrderSource.ToString()),
                    new Parameter("OperateState",DbType.String,_model.OperateState.ToString())
                };

            var newOrderList = _SerOrderservice.QueryList(_paramter, new int[] { 1, 2, 5 }, _model);
            // The service result is narrowed in memory to ProductType 2, 3 or 4 before any date or
            // name filter runs.
            newOrderList = newOrderList.Where(a => new int[] { 2, 3, 4 }.Contains(a.ProductType)).ToList();

            // The six form fields form three from/to pairs: create date (1, 2), leave date (3, 4)
            // and final pay time (5, 6).
            string CreateDate1 = Request.Form["CreateDate1"];
            string CreateDate2 = Request.Form["CreateDate2"];
            string CreateDate3 = Request.Form["CreateDate3"];
            string CreateDate4 = Request.Form["CreateDate4"];
            string CreateDate5 = Request.Form["CreateDate5"];
            string CreateDate6 = Request.Form["CreateDate6"];
            // A pair filters only when both ends are filled; if one end is empty the pair is
            // ignored. The order's date goes through ToShortDateString, so its time part is
            // dropped and the end day stays inclusive: an order created late on the "to" day still
            // matches.
            if (!string.IsNullOrEmpty(CreateDate1) && !string.IsNullOrEmpty(CreateDate2)) { newOrderList = newOrderList.FindAll(item => Convertor.ToDateTime(item.CreateDate.ToShortDateString()) >= Convertor.ToDateTime(CreateDate1) && Convertor.ToDateTime(item.CreateDate.ToShortDateString()) <= Convertor.ToDateTime(CreateDate2)); }
            if (!string.IsNullOrEmpty(CreateDate3) && !string.IsNullOrEmpty(CreateDate4)) { newOrderList = newOrderList.FindAll(item => Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) >= Convertor.ToDateTime(CreateDate3) && Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) <= Convertor.ToDateTime(CreateDate4)); }
            if (!string.IsNullOrEmpty(CreateDate5) && !string.IsNullOrEmpty(CreateDate6)) { newOrderList = newOrderList.FindAll(item => Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) >= Convertor.ToDateTime(CreateDate5) && Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) <= Convertor.ToDateTime(CreateDate6)); }
            // Uses string.Contains, an ordinal, case-sensitive substring match.
            if (!string.IsNullOrEmpty(_model.ProduceName)) { newOrderList = newOrderList.FindAll(item => item.ProduceName.Contains(_model.ProduceName)); }
            // Paging happens after all filters, 10 rows per page, so page counts reflect the
            // filtered total.
            outList.QueryOrderList = newOrderList.ToPagedList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", outList);
        }



        #endregion

        #region 处理资源角色订单
        /// <summary>
        /// 资源角色处理订单
        /// </summary>
        /// <returns></returns>
        public override ActionResult ManageOrder()
        {
            // Resource handlers manage an order with the same view and buttons as ModifyOrder.
            return ModifyOrder();
        }

        #endregion

        #region 资源不存在
        /// <summary>
        /// 资源不存在页面
        /// </summary>
        /// <returns></returns>
        public ActionResult ResourceNOExist()
        {
            var _model = new B2COrderQModels();
            // Loads the order for the inherited code, for the remark dialog that
            // btnResourceNotExist opens.
            _model.OrderModel = _SerOrderservice.GetOrdersByCode(code);
            return View("/Views/Order/Subpage/ResourceCancel.aspx", _model);
        }

        /// <summary>
        /// 新增资源不存在备注内容
        /// </summary>
        /// <param name="_model"></param>
        /// <returns></returns>
        [HttpPost]
        public string InsertResourRemark(VtInteriorRemarkModel _model)
        {
            // The return value is the OrderSource query value, or an empty string when the query
            // has none. It becomes the response body.
            string OrderSource = "";
            if (Request.QueryString["OrderSource"] != null)
            {
                OrderSource = Request.QueryString["OrderSource"];
            }
            // Operator name, login id and time are set here and override whatever the form posted.
            _model.OperateDate = DateTime.Now;
            _model.OperateManName = GlobalContext.Current.UserInfo.Name;
            _model.OperateMan = GlobalContext.Current.UserInfo.LoginId;
            _SerInteriorRemark.AddVTInteriorRemark(_model);

            // Two history records are written: first the remark text, then the state change once
            // UpdateOrdersGet has run, so the history reads in that order.
            InsertOrdersRecord(_model.OrdersCode, (int)OrderRecordType.操作人, "新增的订单备注内容{" + _model.OperateContent + "}");
            //修改订单状态为资源不存在
            UpdateOrdersGet(_model.OrdersCode, 0, (int)OperateState.ProcessingOrders, (int)OperateState.Resouceinext);
            //更新订单操作记录
            InsertOrdersRecord(_model.OrdersCode, (int)OrderRecordType.操作人, "资源角色:订单置为{资源不存在}");
            //记录订单接收
            InsertOrderGet(_model.OrdersCode, (int)OperateState.Resouceinext);

            // Clears the order's gets after the Resouceinext get was inserted; the main order's
            // operate state is updated last.
            _SerOrdersGet.ClearOrderAllGet(_model.OrdersCode);
            //更改英文元素
            _SerMainOrder.UpdateOrderOperateState(_model.OrdersCode, (int)OperateState.Resouceinext);

            return OrderSource;
        }

        /// <summary>
        /// 资源存在
        /// </summary>
        /// <returns></returns>
        public void ResourceYesExist(string LastClearingDate, string url)
        {
            //更新资源角色订单操作记录
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, "资源角色:订单置为{资源确认存在}");
            //记录订单接收
            InsertOrderGet(code, (int)OperateState.ResouceExist, (int)OrderGetState.历史);

            // Same closing steps as the remark path: the history get was inserted before the
            // clear, and the main order state is set to ResouceExist afterwards.
            _SerOrdersGet.ClearOrderAllGet(code);
            //更改英文元素
            _SerMainOrder.UpdateOrderOperateState(code, (int)OperateState.ResouceExist);

            // The order and its detail are read after the state update, for the pay-flag and
            // deadline steps below.
            VtOrdersModel m = GetOrderModel;
            VtOrdersDetailModel dm = GetOrderDetailModel;
            // Only orders with PayType 1 from OrderSource 1 or 2 get IsOnLinePay set to 1; other
            // orders keep that field unchanged.
            if (m.PayType == 1 && new int[] { 1, 2 }.Contains(m.OrderSource))
            {
                Parameter[] onlinePayParameters = new Parameter[]{
                new Parameter("OrdersCode", DbType.String,code),
                new Parameter("IsOnLinePay",DbType.Int32,"1")
            };
                //立即支付默认取消最终支付时间
                _SerMainOrder.UpdateOrder(onlinePayParameters);
            }

            // Any failure here is only logged, for example no pay-time row or a PayTimeLimit
            // without a value (.Value then throws). The state change above stays, and the redirect
            // still runs.
            try
            {
                var finalpaytime = _SerteamOpManage.GetFinalPayTime(dm.ProductCode, dm.LeaveDate.ToShortDateString(), DateBuild.ChannelsType(m.OrderSource));
                var fptmlimit = finalpaytime.PayTimeLimit;

                // The deadline counts forward from the moment of confirmation, not from LeaveDate.
                // It uses the limit found for this product, leave date and channel type.
                DateTime finaldate = DateBuild.AddDayWithoutHoliday(DateTime.Now, fptmlimit.Value);
                Parameter[] finalPayTimeParameters = new Parameter[]{
                new Parameter("OrdersCode", DbType.String,code),
                new Parameter("FinalPayTime",DbType.DateTime,finaldate.ToString())
            };
                _SerMainOrder.UpdateOrder(finalPayTimeParameters);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
            }

            // Redirects to url only when IsLocalPath accepts it, otherwise to the resource index.
            // Because this is a void action, the redirect is written straight to Response.
            Response.Redirect(IsLocalPath(url) ? url : "/B2CResource/ResourceIndex");
        }

        private static bool IsLocalPath(string url)
        {
            return !string.IsNullOrEmpty(url) && url[0] == '/'
                && (url.Length == 1 || (url[1] != '/' && url[1] != '\\'));
        }

        #endregion

        #region 取消申请
        /// <summary>
        /// 资源角色取消订单
        /// </summary>
        /// <returns></returns>
        public ActionResult ExamineOrder(int state)
        {
            //修改退款信息状态是资源审核属性
            var rrmodel = _SerRequestRefund.GetModel(code);
            // Defaults to NotRefunded, so any state other than ResouceExamineSucc stores
            // NotRefunded.
            rrmodel.PayoutState = (int)PayoutOperateState.NotRefunded;
            if (state == (int)OperateState.ResouceExamineSucc)
            {
                //判断资源角色是通过还是拒绝，1是通过，2是拒绝
                rrmodel.PayoutState = (int)PayoutOperateState.Refunded;
                // ProcedureFee must have a value on this path. Otherwise .Value throws
                // InvalidOperationException before anything below is saved.
                _SerVTOrders.SetTotalAccounts(code, rrmodel.ProcedureFee.Value);
            }

            //查找资源确认表
            VTResourceCheckService resourceCheckService = new VTResourceCheckService();
            // Updates the order's resource-check rows whichever way the examination went.
            resourceCheckService.UpdateByOrderCode(code);

            // The payout state is saved before OutTravelCardMoeny runs in the success case.
            _SerRequestRefund.UpdatePayoutState(rrmodel);
            if (state == (int)OperateState.ResouceExamineSucc)
            {
                _SerMainOrder.OutTravelCardMoeny(code);
            }
            // Gets are cleared before the new state is inserted. The main order state then
            // follows, and last a system record whose text is the OperateState dictionary entry
            // for state.
            _SerOrdersGet.ClearOrderAllGet(code);
            InsertOrderGet(code, state);
            _SerMainOrder.UpdateOrderOperateState(code, state);
            InsertOrdersRecord(code, (int)OperUserType.System, BELTETRA.Core.Dictionary.GetNode("OperateState", state.ToString()).Value);

            return Redirect("/B2CResource/ResourceIndex");
        }
        #endregion

        #region 取消清位
        /// <summary>
        /// 取消清位
        /// </summary>
        public override void ClearBit()
        {
            //修改操作状态
            _SerOrderservice.UpdateOperateState(code, (int)OperateState.CancelCurrentPoints);
            // Sets CancelCurrentPoints through _SerOrderservice, clears the gets and redirects; no
            // operation record is written by this action.
            _SerOrdersGet.ClearOrderAllGet(code);
            Response.Redirect("/B2CResource/ResourceIndex");
        }
        #endregion

        #region 按钮公共方法
        /// <summary>
        /// 显示按钮
        /// </summary>
        /// <returns></returns>
        private B2COrderQModels ShowButton()
        {
            // GetModel supplies the order, detail and product models. The button strings below
            // embed code and these values directly into their onclick handlers.
            var outModel = GetModel();
            string btnResourceExist = "<input type=\"button\" class=\"btn_3\" style=\"color:Green\" value=\"资源确认存在\" onclick=\"if(confirm('确认要提交[资源存在]吗？'))location.href='/B2CResource/ResourceYesExist?code=" + code + "&url=/B2CResource/ResourceIndex';\" />";
            string btnResourceNotExist = "<input type=\"button\" class=\"btn_3\" style=\"color:Red;\" value=\"资源确认不存在\"  onclick=\"JqueryDialog.Open(this,'备注', '/B2CResource/ResourceNOExist?code=" + code + "&state=105', 500, 150);\"/>";
            string ProductSum = "<input type=\"button\" class=\"btn_3\" value=\"制作出团通知书\" onclick=\"JqueryDialog.Open(this,'制作出团通知书', '/TeamOperation/ModifyCreateTours?code=" + code + "&productCode=" + outModel.OrdersDetailModel.ProductCode + "&leaveDate=" + outModel.OrdersDetailModel.LeaveDate + "', 550, 290);\"/><input type=\"button\" class=\"btn_3\" value=\"修改行程单\" onclick=\"window.open('/GuideTours/GetGuideTours/?teamCode=" + outModel.OrderModel.TeamNum + "&productCode=" + outModel.ProductModel.InformationCode + "');\"/>";
            string btnCancelClear = "<input type=\"button\" class=\"btn_3\" style=\"color:Red;\" value=\"取消清位\"  onclick=\"if(confirm('确认要提交[取消清位]操作吗？'))location.href='/B2CResource/ClearBit?code=" + code + "';\"/>";
            string btnApprove = "<input type=\"button\" class=\"btn_2\" value=\"审核通过\" style=\"color:Green;\" onclick=\"if(confirm('确认要提交审核通过吗？'))location.href='/B2CResource/ExamineOrder?code=" + code + "&state=509';\" />";
            // Buttons are assigned in this order: the exist and not-exist pair when the order is
            // in ProcessingOrders, then summary buttons appended with +=, then the cancel branch,
            // which replaces everything before it.
            string btnReject = "<input type=\"button\" id=\"btnCancel\" class=\"btn_2\" value=\"审核不通过\" style=\"color:Red;\" onclick=\"if(confirm('确认要提交审核不通过吗？'))location.href='/B2CResource/ExamineOrder?code=" + code + "&state=510';\"/>";

            //资源角色显示按钮
            if (new int[] { (int)OperateState.ProcessingOrders }.Contains(outModel.OrderModel.OperateState))
                ViewData["ShowBtn"] = btnResourceExist + btnResourceNotExist;

            var resourceChecks = _SerResourceCheck.GetResourceCheckListByOrderCode(code);
            var fixedResource = resourceChecks.Where(a => a.ResourcesType == (int)ResourcesTypeEnum.FixedElement).FirstOrDefault();
            // With a FixedElement resource check and a state other than ResouceChecked,
            // Session["Url"] points back to ManageOrder for this order. It points to the index
            // instead when FrontMoney is non-zero and TotalAccounts equals TotalPaid.
            if (fixedResource != null && !new int[] { (int)OperateState.ResouceChecked }.Contains(outModel.OrderModel.OperateState))//先判断证件资料是否已经创建
            {

                Session["Url"] = "/B2CResource/ManageOrder?code=" + code;
                if (!outModel.OrderModel.FrontMoney.Equals(0) && outModel.OrderModel.TotalAccounts.Equals(outModel.OrderModel.TotalPaid))
                    Session["Url"] = "/B2CResource/ResourceIndex";
            }
            else
            {
                // With no FixedElement check and a state other than ResouceChecked, a script that
                // alerts and goes back is written into the response, and the method still returns
                // the model.
                if (!new int[] { (int)OperateState.ResouceChecked }.Contains(outModel.OrderModel.OperateState))
                {
                    //提示
                    Response.Write("<script>alert(\"很抱歉,该产品没有添加'外购线路'资源,请添加资源后再次操作。\");history.back();</script>");
                }
            }
            // The tour-notice and itinerary buttons are appended when IsSum is 1 and the order is
            // paid, or IsSum is 2 and the order is paid or refunded.
            if ((outModel.OrderModel.IsSum == 1 && outModel.OrderModel.PayState == (int)OrderPayState.PaidAccounts) || (outModel.OrderModel.IsSum == 2 && outModel.OrderModel.PayState == (int)OrderPayState.Refund) || (outModel.OrderModel.IsSum == 2 && outModel.OrderModel.PayState == (int)OrderPayState.PaidAccounts))
            {
                ViewData["ShowBtn"] += ProductSum;
            }

            //资源操作取消订单
            if (new int[] { 2, 3 }.Contains(outModel.OrderModel.ProductType))
            {
                // For product types 2 and 3 in Cancel state, ShowBtn is replaced outright: only
                // the cancel-clear button when TotalPaid is zero, otherwise approve and reject.
                // TotalPaid must have a value here.
                if (outModel.OrderModel.OrderState == (int)OrderState.Cancel)
                {
                    if (outModel.OrderModel.TotalPaid.Value.Equals(0))
                        ViewData["ShowBtn"] = btnCancelClear;
                    else
                        ViewData["ShowBtn"] = btnApprove + btnReject;
                }
            }
            return outModel;
        }
        #endregion


    }
}
