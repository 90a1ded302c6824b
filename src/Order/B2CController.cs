/*
 * Serves the order-handling pages for a role-based workflow: listing and searching orders, showing
 * one order with all its related records, and letting a user claim, continue or abandon an order.
 * Almost every action takes the order number from the "code" query-string value, so claim, edit
 * and abandon requests for the same order all carry it in the URL. Claiming runs CollarOrder,
 * which checks the per-user limit, then whether someone else holds the order, then the
 * forced-intervention flag; only then does it clear old claim rows, insert a new one and set the
 * order's operate state. ShowButton turns the claim history into HTML buttons placed in
 * ViewData["ShowBtn"]. QueryState builds the per-row claim, continue and abandon links for list
 * pages from a role name and the order's current operate state. Role-specific URLs are built from
 * the Action field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using BELTETRA.Biz;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core;
using BELTETRA.Core.Pager;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using System.Net;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
namespace Vacation.Controllers.Order
{
    /// <summary>
    /// 订单分布页面
    /// </summary>
    public class B2CController : BELTETRA.Web.MVC.Controllers.BaseController
    {
        #region 类成员及构造函数
        /// <summary>
        /// Action赋值前缀
        /// </summary>
        protected string ActionFix = "/Views/Order/B2C/";
        /// <summary>
        /// 角色独立项
        /// </summary>
        protected string Action = "B2C";
        /// <summary>
        /// Shared view model for the list pages; the constructor creates it and stamps it with
        /// Action, and each list or paging action fills only the list it renders before passing the
        /// whole object to the view.
        /// </summary>
        public B2CQueryOrder OrderMOdel;

        /// <summary>
        /// Service objects for the order tables; all are created in the constructor and reached
        /// through the order number taken from the query string.
        /// </summary>
        protected readonly Vt_B2C_OrderService _SerOrderservice;
        protected readonly VTOrdersDetailService _SerDetailService;
        protected readonly ProductBaseInfoService _SerProductInfo;
        protected readonly VTInteriorRemarkService _SerInteriorRemark;
        protected readonly Vt_B2C_DeliveryService _SerB2COrderDetail;
        protected readonly VTResourceCheckService _SerResourceCheck;
        protected readonly VTTravellerService _SerTraveller;
        /// <summary>
        /// 发票
        /// </summary>
        protected readonly VtInvoiceService _SerInvoice;
        /// <summary>
        /// Delivery data for one order, loaded into the detail model by GetModel.
        /// </summary>
        protected readonly VtDeliveryService _SerDelivery;
        /// <summary>
        /// 退款信息
        /// </summary>
        protected readonly VtProceedsRefundService _SerProceedsRefundService;
        /// <summary>
        /// 操作记录
        /// </summary>
        protected readonly VtOrdersRecordService _SerOrdersRecord;
        /// <summary>
        /// 领用信息
        /// </summary>
        protected readonly VtOrdersGetService _SerOrdersGet;
        /// <summary>
        /// 订单取消记录
        /// </summary>
        protected readonly VTCancelOrder _SerCancel;
        /// <summary>
        /// 退款请求
        /// </summary>
        protected readonly VTRequestRefundService _SerRequestRefund;
        protected readonly TeamOutGroupNoticeService _SerTeamOutGroup;
        protected readonly TeamOrdersService _SerTeamOrder;
        protected readonly VTOrdersService _SerVTOrders;
        protected readonly VtMainOrder _SerMainOrder;
        /// <summary>
        /// 散拼订单主表
        /// </summary>
        protected readonly VtOrdersService _SerOrder;
        protected readonly VTOrdersFileRecord _OrdersFileRecord;
        /// <summary>
        /// 订单附件上传管理
        /// </summary>
        protected readonly VTOrdersFileService _OrdersFile;
        /// <summary>
        /// Sub-order service, created with the rest in the constructor.
        /// </summary>
        protected readonly SubOrdersService _SerSubOrders;
        /// <summary>
        /// Invoice line items for an order, loaded by GetModel into InvoiceList.
        /// </summary>
        protected readonly VtInvoiceDetailService _InvoiceDetail;

        /// <summary>
        /// Separate instance that ShowButton uses to look up the stored path of the printed
        /// out-group notice.
        /// </summary>
        protected TeamOutGroupNoticeService _SerOutGroup;
        /// <summary>
        /// Resource service, created with the others in the constructor.
        /// </summary>
        protected readonly ResourceService _SerResource;

        /// <summary>
        /// 构造函数
        /// </summary>
        public B2CController()
        {
            // Every service is built with new rather than passed in, so each controller instance
            // owns its own set, and nothing here depends on the request.
            _SerOrderservice = new Vt_B2C_OrderService();
            _SerDetailService = new VTOrdersDetailService();
            _SerProductInfo = new ProductBaseInfoService();
            _SerInteriorRemark = new VTInteriorRemarkService();
            _SerB2COrderDetail = new Vt_B2C_DeliveryService();
            _SerTraveller = new VTTravellerService();
            _SerInvoice = new VtInvoiceService();
            _SerDelivery = new VtDeliveryService();
            _SerProceedsRefundService = new VtProceedsRefundService();
            _SerOrdersRecord = new VtOrdersRecordService();
            _SerOrdersGet = new VtOrdersGetService();
            _SerCancel = new VTCancelOrder();
            _SerRequestRefund = new VTRequestRefundService();
            _SerTeamOutGroup = new TeamOutGroupNoticeService();
            _SerTeamOrder = new TeamOrdersService();
            _SerResourceCheck = new VTResourceCheckService();
            _SerVTOrders = new VTOrdersService();
            _SerOrder = new VtOrdersService();
            _SerMainOrder = new VtMainOrder();
            _OrdersFile = new VTOrdersFileService();
            _OrdersFileRecord = new VTOrdersFileRecord();
            _SerSubOrders = new SubOrdersService();
            _InvoiceDetail = new VtInvoiceDetailService();
            _SerOutGroup = new TeamOutGroupNoticeService();
            _SerResource = new ResourceService();
            // Copies the role string into the list model so the rendered view receives the same
            // role as the controller.
            OrderMOdel = new B2CQueryOrder();
            OrderMOdel.Action = Action;
            // Runs in the constructor so the lookup lists are already in ViewData before any
            // action renders a view.
            DictionaryBindData();
        }

        /// <summary>
        /// 枚举数据绑定
        /// </summary>
        protected void DictionaryBindData()
        {
            // Fills ViewData with lookup lists under fixed keys for the views to read; OrderState
            // and the two payment lists use FindDictionary, and the other three use
            // DictionaryBind.
            ViewData["OrderStateType"] = Dictionary.FindDictionary("OrderState");
            ViewData["PayType"] = Dictionary.FindDictionary("PayType"); //支付方式
            ViewData["PayState"] = Dictionary.FindDictionary("PayStateBak");//付款状态
            ViewData["CancelType"] = Dictionary.DictionaryBind("CancelType");//订单取消类型
            ViewData["RefundType"] = Dictionary.DictionaryBind("RefundType");//退款类型
            ViewData["OrderDetailType"] = Dictionary.DictionaryBind("OrderDetailType");
        }

        /// <summary>
        /// 获取当前订单models
        /// </summary>
        public VtOrdersModel GetOrderModel { get { return _SerOrderservice.GetOrdersByCode(code); } }

        /// <summary>
        /// 获取当前订单产品Models
        /// </summary>
        public VtOrdersDetailModel GetOrderDetailModel { get { return _SerDetailService.GetVtOrdersDetailByOrderCode(GetOrderModel.OrdersCode); } }

        #endregion

        #region Action

        /// <summary>
        /// 订单处理页面
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public virtual ActionResult ModifyOrder()
        {
            // ShowButton returns the same detail model as GetModel and also writes the button HTML
            // into ViewData, so this page gets both the data and the allowed actions.
            return View(ActionFix + "ModifyOrder.aspx", ShowButton());
        }

        /// <summary>
        /// 只读模式订单明细
        /// </summary>
        /// <returns></returns>
        public virtual ActionResult ShowOrder()
        {
            // Read-only view: loads the full detail model but builds no buttons and does no claim
            // checks.
            return View(ActionFix + "ShowOrder.aspx", GetModel());

        }

        /// <summary>
        /// OpenOrder redirects here after a successful claim; it renders exactly what ModifyOrder
        /// renders.
        /// </summary>
        public virtual ActionResult ManageOrder()
        {
            return ModifyOrder();
        }
        /// <summary>
        /// 订单处理完成 如需拿回请修改OperateState字段
        /// </summary>
        /// <param name="state"></param>
        [HttpGet]
        public void AbandonOrder(int state)
        {
            // Defaults fit the B2C role; the "action" query value picks another return page and a
            // role label for the record text, and an unknown or missing value keeps these
            // defaults.
            string Url = "/B2C/OrderIndex";
            string b2crole = "跟单角色:";
            switch (Request.QueryString["action"])
            {
                case "B2CSignOrder":
                    Url = "/B2CSignOrder/SignOrderIndex";
                    b2crole = "签单角色:";
                    break;
                case "B2CResource":
                    Url = "/B2CResource/ResourceIndex";
                    b2crole = "资源角色:";
                    break;
                case "B2BSignOrder":
                    Url = "/B2BSignOrder/SignOrderIndex";
                    b2crole = "同业签单";
                    break;
                case "B2B":
                    Url = "/B2B/OrderIndex";
                    b2crole = "同业跟单";
                    break;
                case "B2BResource":
                    Url = "/B2BResource/ResourceIndex";
                    b2crole = "同业资源";
                    break;
                case "OP":
                    Url = "/OP/OPOrderIndex";
                    b2crole = "OP订单管理";
                    break;
                case "Bigcustomer":
                    Url = "/Bigcustomer/OrderIndex";
                    b2crole = "大客户跟单";
                    break;
                case "ShopSign":
                    Url = "/ShopSign/SignOrderIndex";
                    b2crole = "门店签单";
                    break;
            }
            // OperateState is set to the state passed in, which QueryState's abandon links supply
            // as the role's abandon state (for example 跟单放弃 for B2C).
            Parameter[] _par = new Parameter[] { new Parameter("OrdersCode", DbType.String, code), new Parameter("OperateState", DbType.Int32, state.ToString()) };
            // Clearing comes first so the single row inserted next is written after it; the order
            // then has no 正常订单 claim row, and IsOpenOrder no longer sees anyone holding it.
            _SerOrdersGet.ClearOrderAllGet(code);//清除领用表操作记录
            InsertOrderGet(code, state, (int)OrderGetState.历史);
            _SerMainOrder.UpdateOrder(_par);
            // The log entry joins the role label chosen above with a fixed suffix, so the record
            // shows which role gave up the order.
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, b2crole + "放弃了对订单领用");
            // Redirect ends the response, which is why the action returns void instead of a view.
            Response.Redirect(Url);
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        /// <returns></returns>
        public ActionResult DownLoad(long RecordId)
        {
            // Finds the attachment by its record id, opens its stored FileUrl with WebClient and
            // streams it back; the download name is the last segment of the URL, so a URL ending
            // in "/files/report.pdf" downloads as "report.pdf".
            VtOrdersFileModel _OrderFileModel = _OrdersFile.GetModelByFileID(RecordId);
            System.IO.Stream _openStream = new WebClient().OpenRead(_OrderFileModel.FileUrl);
            return File(_openStream, "application/save", System.IO.Path.GetFileName(_OrderFileModel.FileUrl));
        }
        /// <summary>
        /// 分页自定义查询主体
        /// </summary>
        /// <returns></returns>
        public virtual ActionResult OrderIndex()
        {
            // Initial load shows page 1 with 10 rows of each list; the processing list is not
            // filtered by user, the disposal and complete lists are filtered by the current
            // employee, and the search list starts empty until SearchOrder fills it.
            OrderMOdel.OrderList = _SerOrderservice.GetProcessingOrdersList(1, 10);
            OrderMOdel.DisposalOrderList = _SerOrderservice.GetDisposalOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            OrderMOdel.QueryOrderList = new PagedList<VtOrdersModel>();
            OrderMOdel.CompleteOrderList = _SerOrderservice.GetCompleteOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return View(ActionFix + "OrderIndex.aspx", OrderMOdel);
        }

        /// <summary>
        /// 待处理订单查询
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public virtual ActionResult ProcessingOrderSetPage(int PagedIndex)
        {
            // Paging actions refill only their own list, with the same fixed page size of 10 as
            // OrderIndex, and return just that partial view.
            OrderMOdel.OrderList = _SerOrderservice.GetProcessingOrdersList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", OrderMOdel);
        }

        /// <summary>
        /// 我处理的订单查询分页数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public virtual ActionResult DisposalOrderSetPage(int PagedIndex)
        {
            OrderMOdel.DisposalOrderList = _SerOrderservice.GetDisposalOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", OrderMOdel);
        }
        /// <summary>
        /// 已完成订单查询
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public virtual ActionResult CompleteSetPage(int PagedIndex)
        {
            OrderMOdel.CompleteOrderList = _SerOrderservice.GetCompleteOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", OrderMOdel);
        }

        /// <summary>
        /// 综合查询
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public virtual ActionResult SearchOrder(VtOrdersModel _model, int PagedIndex)
        {
            // Numeric filters are sent as strings via ToString; the service takes these parameters
            // plus the posted model itself.
            Parameter[] _par = new Parameter[]
            {
                new Parameter("OrdersCode",DbType.String,_model.OrdersCode),
                new Parameter("OrderState",DbType.Int32,_model.OrderState.ToString()),
                new Parameter("PayState",DbType.Int32,_model.PayState.ToString()),
                new Parameter("PayType",DbType.Int32,_model.PayType.ToString()),
                new Parameter("LinkManName",DbType.String,_model.LinkManName),
                new Parameter("LinkManMobile",DbType.String,_model.LinkManMobile),
                new Parameter("TeamNum",DbType.String,_model.TeamNum),
                new Parameter("OrderSource",DbType.String,_model.OrderSource.ToString()),//散拼订单:线路,自由行订单
                new Parameter("OperateState",DbType.String,_model.OperateState.ToString())
            };
            List<VtOrdersModel> _list = _SerOrderservice.QueryList(_par, new int[] { 1, 2 }, _model);
            // Three date ranges arrive as raw form fields: 1 and 2 bound the creation date, 3 and
            // 4 the leave date, 5 and 6 the final payment time; a range applies only when both of
            // its ends are non-empty.
            var CreateDate1 = Request.Form["CreateDate1"];
            var CreateDate2 = Request.Form["CreateDate2"];
            var CreateDate3 = Request.Form["CreateDate3"];
            var CreateDate4 = Request.Form["CreateDate4"];
            var CreateDate5 = Request.Form["CreateDate5"];
            var CreateDate6 = Request.Form["CreateDate6"];

            // Dates are cut to their date part before comparing, so an order created at 18:30 on
            // the end day counts as that day and still passes the upper bound.
            if (!string.IsNullOrEmpty(CreateDate1) && !string.IsNullOrEmpty(CreateDate2)) _list = _list.FindAll(item => item.CreateDate.ToShortDateString().ToDateTime() >= CreateDate1.ToDateTime() && item.CreateDate.ToShortDateString().ToDateTime() <= CreateDate2.ToDateTime());
            if (!string.IsNullOrEmpty(CreateDate3) && !string.IsNullOrEmpty(CreateDate4)) _list = _list.FindAll(item => item.LeaveDate.ToShortDateString().ToDateTime() >= CreateDate3.ToDateTime() && item.LeaveDate.ToShortDateString().ToDateTime() <= CreateDate4.ToDateTime());
            if (!string.IsNullOrEmpty(CreateDate5) && !string.IsNullOrEmpty(CreateDate6)) _list = _list.FindAll(item => item.FinalPayTime.ToShortDateString().ToDateTime() >= CreateDate5.ToDateTime() && item.FinalPayTime.ToShortDateString().ToDateTime() <= CreateDate6.ToDateTime());
            // Product-name filtering is a substring match done in memory after the service query,
            // like the date filters.
            if (!string.IsNullOrEmpty(_model.ProduceName)) _list = _list.FindAll(item => item.ProduceName.Contains(_model.ProduceName));  
            // Paging runs after all in-memory filters, so page numbers and counts reflect the
            // filtered list.
            OrderMOdel.QueryOrderList = _list.ToPagedList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", OrderMOdel);
        }

        /// <summary>
        /// 转换Model
        /// </summary>
        /// <returns></returns>
        public B2COrderQModels GetModel()
        {
            // Gathers everything shown for one order from the query-string code; the detail row
            // must load before the product, because the product lookup uses the detail's
            // ProductCode.
            B2COrderQModels _Model = new B2COrderQModels();
            _Model.OrderModel = _SerOrderservice.GetOrdersByCode(code);  //订单主表
            _Model.OrdersDetailModel = _SerDetailService.GetVtOrdersDetailByOrderCode(code); //订单产品详细
            _Model.ProductModel = _SerProductInfo.GetProductBaseInfoByCode(new HotInformationModel() { InformationCode = _Model.OrdersDetailModel.ProductCode }); //产品
            // Internal remarks are keyed by the loaded order's own OrdersCode rather than by the
            // raw query value.
            _Model.InteriorRemarkList = _SerInteriorRemark.GetProductBaseInfoByCode(new VtInteriorRemarkModel() { OrdersCode = _Model.OrderModel.OrdersCode });
            // Travellers are read as page 1 with a page size of 2000, which caps how many are
            // shown.
            _Model.TravellerList = _SerTraveller.GetTravellerListByOrderCode(code, 1, 2000);
            _Model.InvoiceModel = _SerInvoice.GetModelByOrderCode(code);
            _Model.DeliveryModel = _SerDelivery.GetModelByOrderCode(code);
            _Model.ProceedsRefundList = _SerProceedsRefundService.GetListByOrderCode(code);
            _Model.OrdersRecordList = _SerOrdersRecord.GetListByOrderCode(code);
            _Model.RequestRefundModel = _SerRequestRefund.GetModel(code);
            _Model.OrdersFileList = _OrdersFile.GetVtOrdersFileInfo(code);
            _Model.InvoiceList = _InvoiceDetail.GetInvoiceListByCode(code);//订单发票信息
            //订单需求
            Parameter[] _par = new Parameter[]
            {
                new Parameter("OrdersCode",DbType.String,code),
                new Parameter("IsAvlid",DbType.String,"1"),
                new Parameter("OrderDetailLevel",DbType.String,"2")
            };
            // Order requirement rows are read with IsAvlid "1" and OrderDetailLevel "2", first
            // page of 500.
            _Model.OrderDetailList = _SerB2COrderDetail.B2C_DetailQuery(_par, 1, 500);
            return _Model;
        }

        /// <summary>
        /// 外呼确认订单
        /// </summary>
        /// <returns></returns>
        public virtual ActionResult OkOrder()
        {
            // Each property getter queries again; the detail lookup goes through GetOrderModel, so
            // reading both runs the order query twice.
            VtOrdersModel _OrderModel = GetOrderModel;
            VtOrdersDetailModel _DetailModel = GetOrderDetailModel;
            HotInformationModel _ProductModel = _SerProductInfo.GetInfoByCode(new HotInformationModel() { InformationCode = _DetailModel.ProductCode });//查询产品

            // For route orders whose PayState is 已出团, only the operate state changes and the
            // method returns at once: order state, operation record and claim rows are left as
            // they are.
            if (_OrderModel.OrderSource == (decimal)OrderSource.线路 && _OrderModel.PayState == (decimal)PayStateBak.已出团) //线路订单 已完成订单 出团后才可进行外呼确认订单
            {
                if (new[] { (int)ProductType.门票, (int)ProductType.其他 }.Contains(_ProductModel.ProductType)) //短线 例：门票 其他 不存在机票控位
                    _SerMainOrder.UpdateOrderOperateState(code, (int)OperateState.外呼确认订单);
                else
                    _SerMainOrder.UpdateOrderOperateState(code, (int)OperateState.外呼确认订单);
                // The freshly loaded detail model is passed as route values to the redirect to
                // OrderIndex.
                return RedirectToAction("OrderIndex", GetModel());

            }

            // Other orders move to 外呼确认订单, have their order state set to 出团通知单, get a log entry,
            // and then have their claim rows updated.
            _SerMainOrder.UpdateOrderOperateState(code, (int)OperateState.外呼确认订单);
            _SerMainOrder.UpdateOrderState(code, (int)OrderState.出团通知单);
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, "将订单置为{外呼确认订单}");
            // Passes 跟单领用 as the claim operate state and 外呼确认订单 as the new state to
            // UpdateOrdersGet.
            UpdateOrdersGet(code, (int)OrderGetState.历史, (int)OperateState.跟单领用, (int)OperateState.外呼确认订单);//更新历史记录
            return RedirectToAction("OrderIndex", GetModel());
        }

        /// <summary>
        /// 订单备注添加
        /// </summary>
        [HttpPost]
        public ActionResult InsertRemark(VtInteriorRemarkModel _model)
        {
            // The time and operator come from the server clock and the logged-in user, overwriting
            // whatever the form posted.
            _model.OperateDate = DateTime.Now;
            _model.OperateManName = GlobalContext.Current.UserInfo.Name;
            _model.OperateMan = GlobalContext.Current.UserInfo.LoginId;
            _SerInteriorRemark.AddVTInteriorRemark(_model);
            InsertOrdersRecord(_model.OrdersCode, (int)OrderRecordType.操作人, "新增的订单备注内容{" + _model.OperateContent + "}");
            // The refreshed partial is built by GetModel from the query-string code, not from the
            // posted model's OrdersCode.
            return PartialView("/Views/Order/CommonHtmlControl/OrderRemark.ascx", GetModel());
        }

        /// <summary>
        /// 修改付款
        /// </summary>
        /// <returns></returns>
        public void UpdatePay(VtOrdersModel _model)
        {
            // IsOnLinePay is derived from PayType: "1" when it equals 在线支付, otherwise "2", so any
            // offline method stores 2.
            Parameter[] _par = new Parameter[]
            {
                new Parameter("OrdersCode",DbType.String,_model.OrdersCode),
                new Parameter("PayType",DbType.Int32,_model.PayType.ToString()),
                new Parameter("FinalPayTime",DbType.DateTime,_model.FinalPayTime.ToString()),
                new Parameter("IsOnLinePay",DbType.Int32,_model.PayType.ToInt()==(int)PayType.在线支付?"1":"2"),//支付方式 微信等在线支付
                new Parameter("IsSum",DbType.Int32,_model.IsSum.ToString())
            };
            _SerMainOrder.UpdateOrder(_par);
            // The log text shows the payment method's dictionary display value, not its numeric
            // code, followed by the final payment time.
            InsertOrdersRecord(_model.OrdersCode, (int)OrderRecordType.操作人, "修改了订单支付方式{" + Dictionary.GetNode("PayType", _model.PayType.ToString()).Value + "," + _model.FinalPayTime.ToString() + "}");
        }

        /// <summary>
        /// 申请审核与订单取消通过后清空位子控制
        /// </summary>
        public virtual void ClearBit()
        {
            // Delegates to the main-order service for the current query-string order.
            _SerMainOrder.ClearBit(code);
        }

        /// <summary>
        /// Builds a claim model with OrdersGetState 0 and the given operate state, then hands the
        /// target state to the service as its second argument.
        /// </summary>
        public void UpdateOrdersGet(string _OrdersCode, int _OrdersGetState, int _OperatState, int _State)
        {
            _SerOrdersGet.UpdateOrdersGet(new VtOrdersGetModel() { OrdersCode = _OrdersCode, OrdersGetState = 0, OperatState = _OperatState }, _State);
        }

        /// <summary>
        /// 加入订单处理记录
        /// </summary>
        public void InsertOrdersRecord(string orderCode, int operateType, string content)
        {
            // Single wrapper through which every action in this controller writes to the operation
            // log.
            _SerOrdersRecord.InsertOrdersRecord(orderCode, operateType, content);
        }

        /// <summary>
        /// 记录订单领用
        /// </summary>
        public void InsertOrderGet(string code, int state, int getstate)
        {
            // Each claim row records the current employee, the time, their last known IP, the
            // claim state (normal or history) and the operate state.
            VtOrdersGetModel _OrdersGetModel = new VtOrdersGetModel();
            _OrdersGetModel.OrdersCode = code;//订单号
            _OrdersGetModel.OrdersGetEmployee = GlobalContext.Current.UserInfo.EmployeeId;//领用人
            // The same fixed RoleId string is written on every claim row, whatever the Action
            // role.
            _OrdersGetModel.RoleId = "408195FD-97A7-43E9-A9F7-DF83AE08CF2B";
            _OrdersGetModel.CheckInDate = DateTime.Now;//领用时间
            _OrdersGetModel.IpLocation = GlobalContext.Current.UserInfo.LastlyIP;
            _OrdersGetModel.OrdersGetState = getstate;//0历史 1正常
            _OrdersGetModel.OperatState = state;//订单操作状态
            _SerOrdersGet.AddOrdersGet(_OrdersGetModel);
        }

        /// <summary>
        /// 控制领取订单
        /// </summary>
        /// <returns></returns>
        public bool RegexOpenOrder()
        {
            // Only the B2C role has a claim limit; every other Action value passes at once.
            if (Action == "B2C")
            {

                // Counts this employee's claim rows that are in 正常订单 state with operate state
                // 跟单领用.
                List<VtOrdersGetModel> _OrdersGetModelList = _SerOrdersGet.GetEmployeeList(GlobalContext.Current.UserInfo.EmployeeId, new[] { (int)OperateState.跟单领用 }, new[] { (int)OrderGetState.正常订单 });//根据操作人查出所有正在领用的订单

                // The test is a strict greater-than: with 5 such rows the claim goes ahead, with 6
                // it is refused.
                if (_OrdersGetModelList.Count > 5)
                {
                    // Refusal writes an alert script into the response that sends the browser back
                    // one page; the caller then stops the claim.
                    Response.Write("<script>alert('很抱歉,当前领用订单数量不能超过5个,请先处理完成后再操作。');history.back();</script>");
                    return false;
                }

                return true;
            }
            return true;
        }

        /// <summary>
        /// Looks only at the first 正常订单 claim row for the order; if it belongs to another employee,
        /// writes an alert naming that employee and returns false, otherwise true, including when
        /// there are no rows.
        /// </summary>
        private bool IsOpenOrder()
        {
            List<VtOrdersGetModel> _listget = _SerOrdersGet.GetList(code, new int[] { (int)OrderGetState.正常订单 });
            if (code != null && _listget.Count > 0)
            {
                var model = _listget[0];//查询出一个订单如果有记录则查询订单领用状态
                if (model.OrdersGetEmployee != GlobalContext.Current.UserInfo.EmployeeId)
                {
                    Response.Write("<script>alert('很抱歉,当前订单正在被[" + new EmployeeService().GetEmployeeById(model.OrdersGetEmployee).Name + "]处理,请等待对方完成后再操作。');history.back();</script>");
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 验证是否异常处理是则写入处理记录
        /// </summary>
        public bool RegexNormalProcess(int state)
        {
            // In forced-intervention mode (query value 1) this always returns false, so
            // CollarOrder never claims the order; it only logs "强行介入-" plus the state's display
            // name. For null, 0 or any other value it returns true.
            if (IsNormalProcess == 1 && IsNormalProcess != null)
            {
                var _listOrdersRecord = _SerOrdersRecord.GetListByOrderCode(code);
                if (_listOrdersRecord.Count > 0)
                {
                    // Keeps the forced-intervention entry to one per employee and state: if this
                    // employee already logged that exact text for this order, nothing new is
                    // written.
                    if (_listOrdersRecord.Where(a => a.OperateId == GlobalContext.Current.UserInfo.EmployeeId && a.OperateContent == "强行介入-" + Dictionary.GetNode("OperateState", state.ToString()).Value).Count() > 0)
                    {
                        return false;//验证是否操作过了。如果操作过了这不进行任何操作
                    }
                }
                InsertOrdersRecord(code, (int)OrderRecordType.操作人, "强行介入-" + Dictionary.GetNode("OperateState", state.ToString()).Value);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 领取订单和修改订单的自动跳转
        /// </summary>
        /// <returns></returns>
        public virtual ActionResult OpenOrder()
        {

            // On a successful claim, redirects to ManageOrder with the full original query string,
            // so code, state and flags carry over; otherwise it renders ModifyOrder after any
            // alert script already written to the response.
            if (CollarOrder())//领用成功跳转到修改订单页面
            {
                Response.Redirect("/" + Action + "/ManageOrder?" + Request.QueryString); //修改订单页面
            }
            return ModifyOrder();
        }

        /// <summary>
        /// 领用订单
        /// </summary>
        /// <returns></returns>
        public bool CollarOrder()
        {
            // The query "state" is the operate state this role claims into, chosen by the link
            // that QueryState built.
            int state = Request.QueryString["state"].ToInt();//用于区分各角色领用的状态
            // Checks run in a fixed order and the first failure stops the claim before anything is
            // written.
            if (!RegexOpenOrder()) return false;//判断领取订单是否已经领到5个
            if (!IsOpenOrder()) return false;//判断是否领用订单

            if (!RegexNormalProcess(state)) return false;//判断异常领取处理
            // Adds a log entry only if the latest record is not already this employee with the
            // same state label, so claiming the same order again does not repeat the entry; when
            // the order has no records at all, none is added here.
            var _ListOrdersRecordModel = _SerOrdersRecord.GetListByOrderCode(code);//以上步骤都正确开始会写订单处理记录
            if (_ListOrdersRecordModel.Count > 0)
            {
                if (_ListOrdersRecordModel[_ListOrdersRecordModel.Count - 1].OperateId != GlobalContext.Current.UserInfo.EmployeeId || _ListOrdersRecordModel[_ListOrdersRecordModel.Count - 1].OperateContent != Dictionary.GetNode("OperateState", state.ToString()).Value)
                {
                    InsertOrdersRecord(code, (int)OrderRecordType.操作人, Dictionary.GetNode("OperateState", state.ToString()).Value);//写入处理记录
                }
            }
            // Clearing before the insert leaves exactly one 正常订单 claim row, owned by the current
            // employee; IsOpenOrder relies on that row.
            _SerOrdersGet.ClearOrderAllGet(code);//清除领用表操作记录
            InsertOrderGet(code, state, (int)OrderGetState.正常订单);//订单领用记录表
            // Sets the order's operate state to the claimed state, which QueryState later reads to
            // decide which links to show.
            _SerMainOrder.UpdateOrderOperateState(code, state);//修改此订单状态为领用状态

            return true;

        }
        #endregion

        /// <summary>
        /// 查询订单是否领用以及创建领用和放弃领用按钮
        /// </summary>
        /// <returns></returns>
        protected virtual B2COrderQModels ShowButton()
        {
            // Builds the button HTML into ViewData["ShowBtn"] by appending strings; adding to an
            // empty ViewData entry treats null as an empty string, so the first += still works.
            var _Model = GetModel();
            VtOrdersModel _OrderModel = _Model.OrderModel;
            // The code is URL-encoded for the query string and then JavaScript-string-encoded,
            // because it sits inside a quoted string in an onclick attribute.
            string urlCode = System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpUtility.UrlEncode(code));
            string backUrl = "/B2C/OrderIndex";
            // When something has been paid, the cancel dialog returns to this order's ManageOrder
            // page instead of the index.
            if (!_OrderModel.TotalPaid.Value.Equals(0)) //订单实付款
            {
                backUrl = "/B2C/ManageOrder?code=" + urlCode;
            }
            var OkOrder = "<input type=\"button\" class=\"btn_2\" value=\"处理完成\" style=\"color:Green;\" onclick=\"if(confirm('确认要提交外呼确认吗？'))location.href='/" + Action + "/OkOrder?code=" + urlCode + "';\" />";
            var CancelOrder = "<input type=\"button\" id=\"btnCancel\" class=\"btn_2\" value=\"取消订单\" style=\"color:Red;\" onclick=\"JqueryDialog.Open(this,'取消订单', '/B2CSubPage/CancelOrder?code=" + urlCode + "&state=105&url=" + backUrl + "', 500, 160);\"/>";
            string RequestRefund = "<input type=\"button\" class=\"btn_3\" value=\"发起退款\" style=\"display:\"; onclick=\"JqueryDialog.Open(this,'发起退款请求', '/B2CSubPage/RequestRefundment?code=" + urlCode + "&url=/B2C/OrderIndex', 500, 250);\"/>";//发起退款请求
            string PrintOutGroup = "<input type=\"button\" class=\"btn_3\" value=\"打印出团通知书\" onclick=\"location.href='/B2CSubPage/PrintOutGroup?code=" + urlCode + "';\"/>"; //打印出团通知书

            // The cancel button appears only while no cancellation exists for the order; once one
            // exists and the paid total is non-zero, the refund-request button is added instead.
            var cancelRequested = _SerCancel.IsExist(code);//取消申请
            if (!cancelRequested) ViewData["ShowBtn"] = CancelOrder;
            //判断当前订单处在订单取消版块
            if (_SerCancel.IsExist(code) && !_Model.OrderModel.TotalPaid.Value.Equals(0))
            {
                ViewData["ShowBtn"] += RequestRefund;
            }
            // The claim history for the order, in both history and normal state, newest first.
            var _OrderManageGetList = _SerOrdersGet.GetList(code, new[] { (int)OrderGetState.历史, (int)OrderGetState.正常订单 }).OrderByDescending(a => a.Id).ToList();//根据订单加载出所有领用记录
            // The completion button depends on the IsNormalProcess flag: 1 never shows it; 0 shows
            // it unless some claim row is 资源拒绝, and then only if all states are allowed; any other
            // value, including null, requires every state in the history to be in the allowed set.
            if (IsNormalProcess == 1) //异常操作
            {// 不显示处理完成按钮
            }
            else //正常操作 验证处理完成按钮
            {
                if (IsNormalProcess == 0)//绕线处理
                {
                    if (!_OrderManageGetList.Exists(a => a.OperatState == (int)OperateState.资源拒绝))
                    {
                        ViewData["ShowBtn"] += OkOrder;
                    }
                    else
                    {
                        // Groups the history by operate state and shows the button only if no
                        // group's state falls outside the six allowed states; for example, a
                        // single 资源审核 row hides the button.
                        if (_OrderManageGetList.GroupBy(a => a.OperatState).Where(a => !new[] { (int)OperateState.资源领用, (int)OperateState.资源放弃, (int)OperateState.资源操作完毕, (int)OperateState.跟单领用, (int)OperateState.跟单放弃, (int)OperateState.外呼确认订单 }.Contains(a.Key.Value)).Count() == 0)
                        {
                            ViewData["ShowBtn"] += OkOrder;
                        }
                    }
                }
                else
                {
                    //验证所有领用记录的状态是否都在允许范围内
                    if (_OrderManageGetList.GroupBy(a => a.OperatState).Where(a => !new[] { (int)OperateState.资源领用, (int)OperateState.资源放弃, (int)OperateState.资源操作完毕, (int)OperateState.跟单领用, (int)OperateState.跟单放弃, (int)OperateState.外呼确认订单 }.Contains(a.Key.Value)).Count() == 0)
                    {
                        ViewData["ShowBtn"] += OkOrder;
                    }
                }
            }

            //是否已经打印了出团通知单        
            string path = _SerOutGroup.GetPath(code).FilePath;
            // The print button appears only once an out-group notice file path has been stored for
            // the order.
            if (!string.IsNullOrEmpty(path))
            {
                ViewData["ShowBtn"] += PrintOutGroup; //打印出团通知书
            }

            return _Model;
        }
        /// <summary>
        /// 查询状态标记领用
        /// </summary>
        /// <param name="actionName">那个角色在调用</param>
        /// <param name="code">定当前订单编码</param>
        /// <param name="state">当前订单的状态</param>
        /// <returns></returns>
        public string QueryState(string actionName, string code, int state, int productType)
        {
            // Returns the HTML action cell for one list row: a claim link, continue-plus-abandon
            // links, or "--" when no rule matches this role and state.
            string ok = "<img src='/Images/icon_btn_joystick.gif' title='领用订单'>";
            string remove = "<img src='/Images/icon_cc_monitor.gif' title='继续处理订单'>";
            string Abandon = "<img src='/Images/fq.gif' title='放弃订单' style='margin-right:2px;'>";

            string AbandonConfirm = "onclick=\"if(confirm('确认要放弃吗？'))return true;return false;\"";

            // True when the current employee holds this order in this exact state; this uses the
            // static service shared by all instances.
            bool SelfState = _SerStateOrdersGet.IsStateExist(code, state, GlobalContext.Current.UserInfo.EmployeeId);
            // Claim links default to normal processing; the B2C and Bigcustomer branches switch
            // the flag to 1 to send the claim into forced-intervention mode.
            string isNormalProcess = "&IsNormalProcess=0";
            switch (actionName) //通过角色状态判断领用订单的位置
            {
                case "B2C": //判断领取状态并且如果是固定线路订单状态 则走计调领取订单
                    // For B2C, any state other than the four entry states marks the claim as
                    // forced; so do 其他, 酒店综述 and 交通 products in state 新订单. A line product at 新订单
                    // therefore gets IsNormalProcess=0, and a 交通 product at 新订单 gets 1.
                    if (!new[] { (int)OperateState.新订单, (int)OperateState.资源操作完毕, (int)OperateState.资源拒绝, (int)OperateState.跟单放弃 }.Contains(state))
                    {
                        isNormalProcess = "&IsNormalProcess=1";
                    }
                    if (new[] { (int)ProductType.其他, (int)ProductType.酒店综述, (int)ProductType.交通 }.Contains(productType) && state == (int)OperateState.新订单)
                    {
                        isNormalProcess = "&IsNormalProcess=1";
                    }
                    // A state outside the long in-progress list gets a claim link into 跟单领用
                    // carrying the flag computed above.
                    if (!new[] { (int)OperateState.跟单领用, (int)OperateState.签单领用, (int)OperateState.签单复核, (int)OperateState.签单确认, (int)OperateState.资源领用, (int)OperateState.位置分配, (int)OperateState.资源审核, (int)OperateState.资源审核完毕, (int)OperateState.财务审核, (int)OperateState.财务退款审核, (int)OperateState.签单复核完毕, (int)OperateState.订单已确认, (int)OperateState.OP领用, (int)OperateState.OP完毕, (int)OperateState.退款复审, (int)OperateState.签单确认完毕, (int)OperateState.退款损失审核 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.跟单领用 + isNormalProcess + "\">" + ok + "</a>";
                    }
                    // Only the employee who holds the 跟单领用 claim gets continue and abandon links;
                    // the abandon link passes action=B2C so AbandonOrder returns to the B2C index.
                    if (state == (int)OperateState.跟单领用 && SelfState) //如果是本人领用的则可以继续操作
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2C&state=" + (int)OperateState.跟单放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    if (new[] { (int)OperateState.资源操作完毕, (int)OperateState.资源拒绝 }.Contains(state))//如果是资源处理后退回
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.跟单领用 + "\" style=\"color:red;\">" + ok + "</a>";
                    break;
                case "B2CSignOrder"://签单
                    // The sign-order role claims into 签单领用 from these three states; later steps
                    // claim into 签单复核 or 签单确认.
                    if (new[] { (int)OperateState.外呼确认订单, (int)OperateState.签单放弃, (int)OperateState.大客户外呼确认 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.签单领用 + "\">" + ok + "</a>";
                    }
                    if (new[] { (int)OperateState.签单复核放弃 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.签单复核 + "\">" + ok + "</a>";
                    // Each held sign-order stage has its own abandon state, so abandoning 签单复核
                    // sets 签单复核放弃, which the next branch then offers for claiming again.
                    if (state == (int)OperateState.签单领用 && SelfState)//如果是签单领取的才能进行继续操作
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2CSignOrder&state=" + (int)OperateState.签单放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    if (state == (int)OperateState.签单复核 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2CSignOrder&state=" + (int)OperateState.签单复核放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    if (state == (int)OperateState.签单确认 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2CSignOrder&state=" + (int)OperateState.签单确认放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    if (state == (int)OperateState.出团通知单)
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.签单复核 + "\">" + ok + "</a>";
                    }
                    if (new[] { (int)OperateState.签单确认放弃, (int)OperateState.OP完毕, (int)OperateState.资源审核完毕 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.签单确认 + "\">" + ok + "</a>";
                    }
                    break;
                case "B2CResource"://资源
                    // The resource role has three claim entry points: 资源领用 from new or abandoned
                    // orders, 资源审核 from confirmed or cancelled orders, and 位置分配 after signing.
                    if (new[] { (int)OperateState.新订单, (int)OperateState.资源放弃 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.资源领用 + "\">" + ok + "</a>";
                    }
                    if (new[] { (int)OperateState.订单已确认, (int)OperateState.订单取消, (int)OperateState.资源审核放弃, (int)OperateState.大客户订单已确认, (int)OperateState.大客户订单取消 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.资源审核 + "\">" + ok + "</a>";
                    }
                    if (new[] { (int)OperateState.签单完毕, (int)OperateState.位置分配放弃, (int)OperateState.签单复核完毕 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.位置分配 + "\">" + ok + "</a>";
                    }
                    if (state == (int)OperateState.资源领用 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2CResource&state=" + (int)OperateState.资源放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";

                    if (state == (int)OperateState.资源审核 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2CResource&state=" + (int)OperateState.资源审核放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";

                    if (state == (int)OperateState.位置分配 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=B2CResource&state=" + (int)OperateState.位置分配放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    break;
                case "OP"://OP订单管理
                    // The OP role claims into OP领用 from confirmed orders (standard, 同业 or 大客户) and
                    // from OP放弃.
                    if (new[] { (int)OperateState.订单已确认, (int)OperateState.OP放弃, (int)OperateState.同业订单已确认, (int)OperateState.大客户订单已确认 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.OP领用 + "\">" + ok + "</a>";
                    }
                    if (state == (int)OperateState.OP领用 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=OP&state=" + (int)OperateState.OP放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    break;
                case "Bigcustomer":
                    // Bigcustomer mirrors the B2C rules but reads the product type from the stored
                    // order instead of the productType argument, and only does that lookup for the
                    // four entry states.
                    if (!new[] { (int)OperateState.新订单, (int)OperateState.资源操作完毕, (int)OperateState.资源拒绝, (int)OperateState.大客户放弃 }.Contains(state))
                    {
                        isNormalProcess = "&IsNormalProcess=1";
                    }
                    else
                    {
                        VtOrdersModel ordersModel = _SerMainOrder.GetOrder(code);
                        if (new[] { (int)ProductType.其他, (int)ProductType.酒店综述, (int)ProductType.交通 }.Contains(ordersModel.ProductType) && state == (int)OperateState.新订单)
                        {
                            isNormalProcess = "&IsNormalProcess=1";
                        }
                    }
                    if (!new[] { (int)OperateState.跟单领用, (int)OperateState.订单已确认, (int)OperateState.签单领用, (int)OperateState.签单复核, (int)OperateState.签单确认, (int)OperateState.资源领用, (int)OperateState.位置分配, (int)OperateState.资源审核, (int)OperateState.财务审核, (int)OperateState.财务退款审核, (int)OperateState.签单复核完毕, (int)OperateState.OP领用, (int)OperateState.OP完毕, (int)OperateState.退款复审, (int)OperateState.签单确认完毕, (int)OperateState.大客户领用, (int)OperateState.大客户订单取消, (int)OperateState.大客户订单已确认 }.Contains(state))
                    {
                        // Bigcustomer claim links are drawn in red and claim into 大客户领用.
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.大客户领用 + isNormalProcess + "\" style=\"color:red;\" >" + ok + "</a>";
                    }
                    if (state == (int)OperateState.大客户领用 && SelfState)
                        return "<a href=\"/" + actionName + "/ManageOrder?code=" + code + "\">" + remove + "</a><a href='/" + actionName + "/AbandonOrder?code=" + code + "&action=Bigcustomer&state=" + (int)OperateState.大客户放弃 + "' " + AbandonConfirm + ">" + Abandon + "</a>";
                    if (new[] { (int)OperateState.资源操作完毕, (int)OperateState.资源拒绝 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=" + (int)OperateState.大客户放弃 + "\" style=\"color:red;\">" + ok + "</a>";
                    break;
                default:
                    break;
            }
            // Fallback when the role is unknown or no rule matches the state.
            return "--";
        }
        /// <summary>
        /// 订单号
        /// </summary>
        protected string code { get { if (Request.QueryString["code"] != null) return Request.QueryString["code"].Trim(); return null; } }
        /// <summary>
        /// Static, so one instance is shared by every controller instance and request; QueryState
        /// uses it for the SelfState check.
        /// </summary>
        protected static readonly VtOrdersGetService _SerStateOrdersGet = new VtOrdersGetService();
        /// <summary>
        /// Null when the query value is absent; otherwise the trimmed value converted with ToInt.
        /// </summary>
        public int? IsNormalProcess { get { if (Request.QueryString["IsNormalProcess"] != null) return Request.QueryString["IsNormalProcess"].Trim().ToInt(); return null; } }
        /// <summary>
        /// 本角色视图目录
        /// </summary>
        protected string ViewPath { get { return "/Views/Order/" + Action + "/"; } }
        /// <summary>
        /// Same value as ViewPath, built from the Action role.
        /// </summary>
        protected string _currentPageUrl { get { return ViewPath; } }

        /// <summary>
        /// 记录订单领用（历史记录）
        /// </summary>
        protected void InsertOrderGet(string code, int state)
        {
            // Shorthand that always writes the claim row in 历史 state.
            InsertOrderGet(code, state, (int)OrderGetState.历史);
        }
    }
}
