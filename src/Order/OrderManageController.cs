/*
 * Handles back-office management of trade orders: one page per order code with remarks,
 * travellers, invoices, deliveries and a paged history of operations. It also provides actions
 * that record received payments and move orders between processing states. Every request first
 * stores a role from the "role" query string in the session, and the order page reads it back
 * through MyRole. Payment actions insert a proceeds record, add an order record and then update
 * the order's paid total, each through its own service call. They answer with a script string that
 * the parent dialog runs. State actions update both the order-get record and the order's operate
 * state.
 */
namespace Vacation.Controllers.Order
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Mvc;
    using BELTETRA.Biz.Vacation;
    using BELTETRA.Biz.Vacation.OrderManager;
    using BELTETRA.Core;
    using BELTETRA.Core.Tools;
    using BELTETRA.Core.Web;
    using BELTETRA.Biz.Vacation.OrderManager.MangerService;
    using BELTETRA.NewModels.Model.Vacation;
    using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
    using BELTETRA.Biz.Vacation.GroupManager;

    /// <summary>
    /// 订单管理Controller
    /// </summary>
    public class OrderManageController : B2CController
    {
        /// <summary>
        /// Created in the constructor and used by the page, remark, traveller, invoice, delivery
        /// and history actions.
        /// </summary>
        protected readonly B2BOrderManageService _orderManage;
        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderManageController()
        {
            _orderManage = new B2BOrderManageService();//数据层
            //  获取查询字符串里的角色信息
            if (!System.Web.HttpContext.Current.Request.QueryString["role"].IsNullOrEmpty())
            {
                // The static HttpContext.Current is used because the controller's own request
                // context is not yet assigned while it is constructed. Any request without a role
                // parameter resets Session["Role"] to "0", so the role lasts only while requests
                // keep passing it.
                System.Web.HttpContext.Current.Session["Role"] = System.Web.HttpContext.Current.Request.QueryString["role"];
            }
            else
            {
                System.Web.HttpContext.Current.Session["Role"] = "0";
            }
            // Loads OrderDetailType into ViewData for every action, not only for the order page.
            InitOrderDetailData();
        }

        /// <summary>
        /// Returns the path as plain text content; TeamInGroupNoticeService looks it up from the
        /// team number.
        /// </summary>
        public string GetPath(string teamNum)
        {
            TeamInGroupNoticeService data = new TeamInGroupNoticeService();
            return data.GetPath(teamNum);
        }

        /// <summary>
        /// 用于补单请示获取当前报名文件的
        /// </summary>
        /// <param name="teamNum"></param>
        /// <returns></returns>
        public string GetOutTeamPath(string teamNum, int type)
        {
            // Works like GetPath but goes through TeamOutGroupNoticeService, passing type on to
            // the lookup.
            TeamOutGroupNoticeService data = new TeamOutGroupNoticeService();
            return data.GetPath(teamNum, type);
        }

        /// <summary>
        /// 我的角色
        /// </summary>
        public string MyRole
        {
            get
            {
                // Returns an empty string when no role is stored in the session.
                if (System.Web.HttpContext.Current.Session["Role"] != null)
                {
                    return System.Web.HttpContext.Current.Session["Role"].ToString();
                }
                return "";
            }
        }

        private Guid LoginId
        {
            // Read from GlobalContext on each access, so it reflects the login of the current
            // request.
            get { return GlobalContext.Current.UserInfo.LoginId; }
        }

        private Guid EmployeeId
        {
            get { return GlobalContext.Current.UserInfo.EmployeeId; }
        }


        private IList<BELTETRA.Model.System.RoleModel> Role
        {
            get { return GlobalContext.Current.LoginUserRoles; }
        }

        /// <summary>
        /// 初始化订单管理页面
        /// </summary>
        /// <param name="code">订单编号</param>
        /// <returns></returns>
        public ActionResult InitManagePage(string code)
        {
            InitOrderDetailData();
            // The service builds the whole page model from the order code, using Dictionary.xml
            // for display values.
            OrderManageQModel model = _orderManage.InitData(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            model.B2CModel = GetModel();
            // An empty role is shown as "3".
            model.MyRole = (MyRole.IsNullOrEmpty() ? "3" : MyRole);
            return View("B2BOrderManage", model);
        }

        /// <summary>
        /// 添加备注
        /// </summary>
        /// <param name="value">备注内容</param>
        /// <param name="code">订单编号</param>
        /// <returns></returns>
        public ActionResult SaveRemark(string value, string code)
        {
            VtInteriorRemarkModel model = new VtInteriorRemarkModel()
            {
                OperateContent = value,
                OrdersCode = code
            };
            // The service returns the remark list after the insert, and it is rendered as the
            // RemarkList view.
            OrderManageQModel remodel = new OrderManageQModel() { InteriorRemarkList = _orderManage.AddVtInteriorRemark(model) };
            return View("RemarkList", remodel);
        }

        /// <summary>
        /// 游客信息分页
        /// </summary> 
        public ActionResult TravellerPaging(OrderManageQModel model)
        {
            // OrderModel and PagedSetting must be bound from the request; if either is missing,
            // this throws NullReferenceException.
            model.TravellerList = _orderManage.GetTravellerListByPageIndex(model.OrderModel.OrdersCode,
        model.PagedSetting.PagedIndex);
            return View("TravellerList", model);
        }

        //订单管理
        private void InitOrderDetailData()
        {
            ViewData["OrderDetailType"] = Dictionary.FindDictionary("OrderDetailType");
        }

        /// <summary>
        /// 发票信息管理 新增修改
        /// </summary>
        public ActionResult SaveInvoice(OrderManageQModel model)
        {
            // State 0 means the invoice is new and is added; any other value updates it. The model
            // returned by the service replaces the posted one.
            model = model.State == 0 ? _orderManage.AddInvoiceInfo(model.InvoiceModel) : _orderManage.UpdateInvoiceInfo(model.InvoiceModel);

            return View("InvoiceManage", model);
        }

        /// <summary>
        /// 删除发票信息
        /// </summary>
        public ActionResult DeleteInvoice(string code)
        {
            var model = _orderManage.DeleteInvoiceInfo(code);
            // A blank invoice model is set so the form shows empty after the delete.
            model.InvoiceModel = new VtInvoiceModel();
            return View("InvoiceManage", model);
        }

        /// <summary>
        /// 删除配送信息
        /// </summary>
        public ActionResult DeleteDelivery(OrderManageQModel model)
        {
            model = _orderManage.DeleteDeliveryInfo(model.DeliveryModel);
            // A blank delivery model is set so the form shows empty after the delete.
            model.DeliveryModel = new VtDeliveryModel();
            return View("DeliveryManage", model);
        }

        /// <summary>
        /// 配送信息管理 新增修改
        /// </summary>
        public ActionResult SevaDelivery(OrderManageQModel model)
        {
            // Same rule as SaveInvoice: State 0 adds, any other value updates, and the service
            // result replaces the posted model.
            model = model.State == 0 ? _orderManage.AddDeliveryInfo(model.DeliveryModel) : _orderManage.UpdateDeliveryInfo(model.DeliveryModel);
            return View("DeliveryManage", model);
        }

        /// <summary>
        /// 往来记录分页
        /// </summary>
        public ActionResult Paging(OrderManageQModel model)
        {
            // Pages the order's operation history, and the returned model replaces the posted one.
            model = _orderManage.OrdersRecordPaging(model.OrderModel.OrdersCode, HttpContext.Server.MapPath("~/XMLDocument/Dictionary.xml"), model.PagedSetting.PagedIndex);
            return View("OperateList", model);
        }

        public ActionResult VerifyReceip(string orderCode, string teamNum)
        {
            var crmDistributorsService = new CrmDistributorsService();
            //收支方式
            ViewData["PayType"] = crmDistributorsService.GetPayType(orderCode);
            // Both receipt dialogs get the order's pay type and the FinanceInOutMode choices from
            // Dictionary.xml; they differ only in the view they render.
            ViewData["FinanceInOutMode"] = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("FinanceInOutMode");

            var orderModel = new VTOrdersService().GetOrdersByCode(orderCode);
            return View("VerifyReceip", orderModel);
        }


        public ActionResult OutTeamVerifyReceip(string orderCode, string teamNum)
        {
            var crmDistributorsService = new CrmDistributorsService();
            //收支方式
            ViewData["PayType"] = crmDistributorsService.GetPayType(orderCode);
            ViewData["FinanceInOutMode"] = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("FinanceInOutMode");

            var orderModel = new VTOrdersService().GetOrdersByCode(orderCode);
            return View("BalanceVerifyReceip", orderModel);
        }

        #region 确认签单弹出框，保存金额
        /// <summary>
        /// 确认回款时，保存金额
        /// </summary>
        /// <param name="sum"></param>
        /// <param name="code"></param>
        /// <param name="payType">款项属性</param>
        /// <param name="financeInOutMode">收支方式</param>
        /// <returns></returns>
        public string SaveSum(int? payType, int? financeInOutMode, decimal sum, decimal? addSum, string code)
        {
            var procDal = new VtProceedsRefundService();
            try
            {
                var ordersService = new VTOrdersService();
                // The order is read before the insert, so the new paid total below starts from the
                // stored TotalPaid.
                var orders = ordersService.GetOrdersByCode(code);

                // ProceedsRefundCode takes a new sequence number from DBTools. ProceedsChannel is
                // fixed at 2 here, while SaveBalanceSum copies the order's PayType.
                VtProceedsRefundModel model = new VtProceedsRefundModel()
                {
                    OrdersCode = code,
                     ProceedsRefundCode=DBTools.GetSeqNo("11"),
                    OrdersDetailCode = new VTOrdersDetailService().GetVtOrdersDetailByOrderCode(code).OrderDetailCode,
                    OpType = 1,
                    ChargerId = GlobalContext.Current.UserInfo.EmployeeId,
                    ChargerName = GlobalContext.Current.UserInfo.Name,
                    Type = financeInOutMode,
                    ProceedsChannel = 2,
                    IsPay = 0,
                    IsReceive = 0,
                    ReceiveRefundSum = sum,
                    ProceedsRefundDate = DBTools.GetSysDate(),
                    AddSum = addSum,
                    ProceedsRefundType = payType
                };
                
                // The proceeds row, the order record, the pay time and the paid total are written
                // by separate calls. If a later call fails, the earlier writes are not undone
                // here, and the error script is returned.
                procDal.Insert(model);

                //新增往来记录
                VtOrdersRecordService recordService = new VtOrdersRecordService();
                VtOrdersRecordModel recordModel = new VtOrdersRecordModel()
                {
                    OrdersCode = code,
                    OperateIp = base.Request.UserHostAddress,
                    OperateName = GlobalContext.Current.UserInfo.Name,
                    OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                    OperateDate = DateTime.Now,
                    OperateType = 6,//确认收款
                    OperateContent = "同业签单已确认收取金额：" + sum
                };
                recordService.AddOrderRecord(recordModel);
                ordersService.UpdateFinalPayTime(code);
                // The new total is the stored TotalPaid plus sum. Example: TotalPaid 300, sum 200
                // and TotalAccounts 1000 give 500, which is below 1000, so the status is
                // PartPaymentOk; a sum of 700 reaches 1000 and gives TotalPaymentOk. A null
                // TotalPaid throws InvalidOperationException, which is caught below. GetHashCode
                // on the enum yields its integer value.
                ordersService.UpdateOrderTotalPaid(code, (orders.TotalPaid.Value + sum), ((orders.TotalPaid.Value + sum) < orders.TotalAccounts) ? VtOrdersEnums.TotalPaid.PartPaymentOk.GetHashCode() : VtOrdersEnums.TotalPaid.TotalPaymentOk.GetHashCode());
                // The returned script tells the parent's dialog that the save succeeded and
                // reloads the parent window.
                return "<script type=\"text/javascript\">window.parent.JqueryDialog.SubmitCompleted('', true, true);window.parent.location = window.parent.location;</script>";
            }
            catch (Exception e)
            {
                e.WriteLog(LogMessageType.Error);
                // The failure is logged and the dialog is told the save failed; the exception is
                // not rethrown.
                return "<script type=\"text/javascript\">window.parent.JqueryDialog.SubmitCompleted('保存失败', false, false);</script>";
            }
        }

        #endregion


        #region 团外补差价确认收款
        /// <summary>
        /// 确认回款时，保存金额
        /// </summary>
        /// <param name="sum"></param>
        /// <param name="code"></param>
        /// <param name="payType">款项属性</param>
        /// <param name="financeInOutMode">收支方式</param>
        /// <returns></returns>
        public string SaveBalanceSum(int? payType, int? financeInOutMode, decimal? sum, decimal? addSum, string code)
        {
            var procDal = new VtProceedsRefundService();
            try
            {
                var ordersService = new VTOrdersService();
                var orders = ordersService.GetOrdersByCode(code);

                VtProceedsRefundModel model = new VtProceedsRefundModel()
                {
                    ProceedsRefundCode = DBTools.GetSeqNo("11"),
                    OrdersCode = code,
                    OrdersDetailCode = new VTOrdersDetailService().GetVtOrdersDetailByOrderCode(code).OrderDetailCode,
                    OpType = 1,
                    ChargerId = GlobalContext.Current.UserInfo.EmployeeId,
                    ChargerName = GlobalContext.Current.UserInfo.Name,
                    Type = financeInOutMode,
                    ProceedsChannel = orders.PayType,
                    IsPay = 0,
                    IsReceive = 0,
                    ReceiveRefundSum = sum,
                    ProceedsRefundDate = DBTools.GetSysDate(),
                    AddSum = addSum,
                    ProceedsRefundType = payType
                };

                procDal.Insert(model);

                //新增往来记录
                VtOrdersRecordService recordService = new VtOrdersRecordService();
                // The record text depends on IsSum: 1 is recorded as full payment, any other value
                // as a deposit.
                VtOrdersRecordModel recordModel = new VtOrdersRecordModel()
                {
                    OrdersCode = code,
                    OperateIp = base.Request.UserHostAddress,
                    OperateName = GlobalContext.Current.UserInfo.Name,
                    OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                    OperateDate = DateTime.Now,
                    OperateType = 6,//确认收款
                    OperateContent = "同业签单已确认收取" + (orders.IsSum == 1 ? "全额。" : "订金。")
                };
                recordService.AddOrderRecord(recordModel);
                // Unlike SaveSum, the paid total is set to the full TotalAccounts whatever sum is.
                // The status is always TotalPaymentOk, and the final pay time is not updated.
                decimal hasPaid = orders.TotalAccounts;
                ordersService.UpdateOrderTotalPaid(code, hasPaid, VtOrdersEnums.TotalPaid.TotalPaymentOk.GetHashCode());
                return "<script type=\"text/javascript\">window.parent.JqueryDialog.SubmitCompleted('', true, true);window.parent.location = window.parent.location;</script>";
            }
            catch (Exception e)
            {
                e.WriteLog(LogMessageType.Error);
                return "<script type=\"text/javascript\">window.parent.JqueryDialog.SubmitCompleted('保存失败', false, false);</script>";
            }
        }
        #endregion

        #region 同业跟单组OPreate
        /// <summary>
        /// 同业签单组OPreate
        /// </summary>
        /// <param name="orderCode"></param>
        /// <returns></returns>
        public string B2BSignBillTeamOpreat(string orderCode)
        {
            VtOrdersGetService ordersGetService = new VtOrdersGetService();
            // The order-get record and the order's operate state are both set to TuanNei. The
            // returned relative URL is for the client to navigate back to the sign-bill query
            // page.
            ordersGetService.UpdateOrdersGet(orderCode, EmployeeId, 0, (int)(VtOrdersEnums.OperateState.TuanNei));//将订单退回同业签单组
            VtOrdersService ordersService = new VtOrdersService();
            ordersService.UpdateOperateState(orderCode, (int)(VtOrdersEnums.OperateState.TuanNei));//将订单退回同业签单组
            return "../B2BSignBillQuery/InitPage";
        }

        /// <summary>
        /// 同业签单组OPreate
        /// </summary>
        /// <param name="orderCode"></param>
        /// <returns></returns>
        public string B2BSignBillTeamOutTeamOpreat(string orderCode)
        {
            VtOrdersGetService ordersGetService = new VtOrdersGetService();
            // Same as B2BSignBillTeamOpreat but with the OutTeamSignBill state.
            ordersGetService.UpdateOrdersGet(orderCode, EmployeeId, 0, (int)(VtOrdersEnums.OperateState.OutTeamSignBill));//将订单退回同业签单组
            VtOrdersService ordersService = new VtOrdersService();
            ordersService.UpdateOperateState(orderCode, (int)(VtOrdersEnums.OperateState.OutTeamSignBill));//将订单退回同业签单组
            return "../B2BSignBillQuery/InitPage";
        }
        #endregion

        public ActionResult InitAddDetailOrder(string code)
        {
            // The view model carries only the order code plus the subjoin product list fetched
            // below.
            ViewData["OrderDetailsOnlyType"] =BELTETRA.Core.Dictionary.FindDictionary("OrderDetailsOnlyType");
            ViewData["AdditionalProductType"] = BELTETRA.Core.Dictionary.FindDictionary("AdditionalProductType");
            B2COrderQModels model = new B2COrderQModels();
            model.OrderModel = new VtOrdersModel() { OrdersCode = code };
            HotSubjoinProductService _subjoinProductService = new HotSubjoinProductService();
            model.SubjoinProductModelList = _subjoinProductService.GetHotSubjoinProductModels(1, -1);//获取特殊产品项
            return View("AddDetailOrder",model);
        }

        #region 外呼确认
        /// <summary>
        /// 外呼确认
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string CallCheck(string code)
        {
            //添加订单往来
            VtOrdersService ordersService = new VtOrdersService();
            // The steps run in order with no try block: order record, then operate state
            // WaitingSignBill, then the order-get record. An exception stops the remaining steps
            // and reaches the caller.
            VtOrdersRecordService recordService = new VtOrdersRecordService();
            VtOrdersRecordModel recordModel = new VtOrdersRecordModel();
            recordModel.OrdersCode = code;
            recordModel.OperateIp = Request.UserHostAddress;
            recordModel.OperateName = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name;
            recordModel.OperateId = EmployeeId;
            recordModel.OperateDate = DateTime.Now;
            recordModel.OperateType = (int)VtOrdersEnums.OrdersRecordType.SureOutNet;
            recordModel.OperateContent = "同业跟单已外呼确认。";
            recordService.AddOrderRecord(recordModel);

            //修改订单状态
            ordersService.UpdateOperateState(code, (int)VtOrdersEnums.OperateState.WaitingSignBill);


            //添加订单发放记录
            VtOrdersGetService ordersGetService = new VtOrdersGetService();
            // Zero is passed for both trailing arguments here, while the sign-bill actions pass 0
            // and a state value.
            ordersGetService.UpdateOrdersGet(code, EmployeeId, 0, 0);


            // Stores role "4" in the session; the next request's constructor replaces it with the
            // role query value or "0".
            HttpContext.Session["Role"] = "4";
            return "ok";
        }
        #endregion


    }
}
