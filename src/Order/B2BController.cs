/*
 * Serves the back-office pages for B2B orders on top of B2CController, using the base class's
 * services, order code and IsNormalProcess value. OrderIndex fills three order lists and an empty
 * search result list. The paging and search actions each refresh one list and return a partial
 * view. ShowButton loads the order, decides which action buttons apply, and puts their HTML into
 * ViewData for the detail and edit pages; TYSignOK is the target of the finish button it renders.
 * QueryState maps an action name and an order state to pick-up, continue or abandon links for list
 * rows, returning "--" when no rule matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Biz.Vacation.OrderManager.MangerService;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Web;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.Biz.Vacation;
namespace Vacation.Controllers.Order
{
    /// <summary>
    /// B2B订单信息的后台控制器
    /// </summary>
    public class B2BController : B2CController
    {
        /// <summary>
        /// 声明订单业务对象实体
        /// </summary>
        protected readonly VtOrdersService _service;
 
        /// <summary>
        /// 声明B2B订单管理业务对象实体
        /// </summary>
        protected readonly B2BOrderManageService _orderManage;
        /// <summary>
        /// 订单服务
        /// </summary>
        protected readonly VTOrdersService _orderService;

        /// <summary>
        /// B2B订单信息列表视图
        /// </summary>
        public B2BOrdersQModels OrderModel;

        /// <summary>
        /// Written into every model's Action before a view is returned, and into this.Action by the
        /// constructor, so the shared views build links against the B2B controller.
        /// </summary>
        public string ControllerName="B2B";

        /// <summary>
        /// B2B控制器
        /// </summary>
        public B2BController()
        {
            // The field initializer has already run here, so Action becomes "B2B". This
            // happens after the B2CController constructor has finished.
            this.Action = ControllerName;

            //实例化B2B订单管理业务对象
            this._service = new VtOrdersService();

            //实例化B2B订单业务对象
            this._orderManage = new B2BOrderManageService();

            //实例化订单业务对象
            this._orderService = new VTOrdersService();

            //实例化B2B订单的查询视图对象
            this.OrderModel=new B2BOrdersQModels();

            //绑定订单编辑页面需要的下拉菜单数据源
            this.DictionaryBindData();
        }

        /// <summary>
        /// B2C查看订单信息界面的URL路径
        /// </summary>
        public string _currentPageUrl = "/Views/Order/B2B/";

        /// <summary>
        /// 显示订单具体信息详细页
        /// </summary>
        /// <returns></returns>
        public override ActionResult ShowOrder()
        {
            // ShowButton fills ViewData["ShowButton"] and ViewData["ShowBtn"] before the view
            // renders, and its returned model is what the page binds to.
            return View(_currentPageUrl + "ShowOrder.aspx", ShowButton());
        }

        /// <summary>
        /// 跳转订单列表页面
        /// </summary>
        /// <returns></returns>
        public override ActionResult OrderIndex()
        {

            // The constructor creates OrderModel, so each list set below starts from a fresh
            // model.
            this.OrderModel.Action = ControllerName;
            
            //初始化未受理订单列表数据源                
            this.OrderModel.OrderList = _service.UntreatedOrderList(1,10);

            //初始化已经处理但未处理完成的订单列表数据源
            this.OrderModel.DisposalOrderList = _service.ProcessingOrdersList(GlobalContext.Current.UserInfo.EmployeeId,1);

            //初始化已经全部处理完成的订单列表
            this.OrderModel.CompleteOrderList = _service.ProcessOkOrdersList(GlobalContext.Current.UserInfo.EmployeeId,1);
            //初始化订单查询结果列表
            this.OrderModel.QueryOrderList = new BELTETRA.Core.PagedList<VtOrdersModel>();
      
            // QueryOrderList was set to an empty PagedList just above, so the search area renders
            // with no rows until SearchB2BOrder is posted.
            return View(_currentPageUrl + "OrderIndex.aspx", this.OrderModel);
        }

        /// <summary>
        /// 编辑订单详细信息界面，显示编辑订单按钮
        /// </summary>
        /// <returns></returns>
        public override ActionResult ModifyOrder()
        {
            // Uses the same button set as ShowOrder, so the same buttons show on the edit page.
            return View(_currentPageUrl + "ModifyOrder.aspx", ShowButton());
        }

        /// <summary>
        /// B2B订单查询表单处理
        /// </summary>
        /// <param name="model"></param>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public virtual ActionResult SearchB2BOrder(B2BOrdersQModels model, int PageIndex)
        {
            // Sets Action on the posted model, since a model bound from the form may not carry it.
            model.Action = ControllerName;

            // The six date bounds are read straight from Request.Form as raw strings; a field
            // missing from the post gives null.
            model.OrderModel.CreateDate1 = Request.Form["CreateDate1"];
            model.OrderModel.CreateDate2 = Request.Form["CreateDate2"];
            model.OrderModel.CreateDate3 = Request.Form["CreateDate3"];
            model.OrderModel.CreateDate4 = Request.Form["CreateDate4"];
            model.OrderModel.CreateDate5 = Request.Form["CreateDate5"];
            model.OrderModel.CreateDate6 = Request.Form["CreateDate6"];

            // Pages with a fixed size of 10, so PageIndex 3 asks for rows 21 to 30, assuming
            // PageIndex starts at 1 as in OrderIndex.
            model.QueryOrderList = _service.QueryB2BOrderList(model.OrderModel,PageIndex,10);
         
            // Returns only the result partial, so the caller swaps in the list without reloading
            // the page.
            return View(_currentPageUrl + "QueryOrder/Query.ascx", model);
        }
        
        /// <summary>
        /// 加载未受理订单列表
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public virtual ActionResult ProcessingEvent(int PageIndex)
        {
            // Despite its name, this action reloads the untreated list that OrderIndex shows
            // first, using the same page size of 10.
            this.OrderModel.Action = ControllerName;
            this.OrderModel.OrderList = _service.UntreatedOrderList(PageIndex, 10);
            // Only OrderList is filled here; the other lists on this fresh model stay unset, which
            // is fine because the partial reads just this one.
            return View(_currentPageUrl + "QueryOrder/ProcessingOrdersList.ascx", this.OrderModel);
        }

        /// <summary>
        /// 加载已受理未完成订单列表
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public virtual ActionResult DisplsealEvent(int PageIndex)
        {
            this.OrderModel.Action = ControllerName;

            // Scoped to the signed-in employee, so each user pages through only the orders they
            // are handling.
            this.OrderModel.DisposalOrderList = _service.ProcessingOrdersList(GlobalContext.Current.UserInfo.EmployeeId, PageIndex);
            return View(_currentPageUrl + "QueryOrder/DisposalOrder.ascx", this.OrderModel);
        }
        
        /// <summary>
        /// 加载已完成订单列表
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public virtual ActionResult CompleteEvent(int PageIndex)
        {
            this.OrderModel.Action = ControllerName;

            // Like the in-progress list, completed orders are filtered by the current employee's
            // id.
            this.OrderModel.CompleteOrderList = _service.ProcessOkOrdersList(GlobalContext.Current.UserInfo.EmployeeId, PageIndex);
            return View(_currentPageUrl + "QueryOrder/CompleteOrder.ascx", this.OrderModel);
        }

        /// <summary>
        /// 外呼确认订单方法
        /// </summary>
        /// <returns></returns>
        public ActionResult TYSignOK()
        {
            // Sets the operate state to 203 and the order state to 5, then logs the step in the
            // order record.
            _SerMainOrder.UpdateOrderOperateState(this.code, 203);
            _SerMainOrder.UpdateOrderState(this.code, 5);
            InsertOrdersRecord(this.code, (int)OrderRecordType.操作人, "将订单置为{外呼确认订单}");
            // The order's get records are cleared before the new 203 history record is inserted,
            // so the clear does not affect it.
            _SerOrdersGet.ClearOrderAllGet(this.code);
            InsertOrderGet(this.code, 203, (int)OrderGetState.历史);

            // Sends the user back to the B2B list after the order leaves this step.
            return RedirectToAction("OrderIndex");
        }

        /// <summary>
        /// 输出隐藏按钮字符串，及控制权键的是否显示
        /// </summary>
        /// <returns></returns>
        OrderManageQModel ShowButton()
        {
            // InitData loads the order by the base class's code, using the dictionary XML file for
            // lookup text.
            var info = this._orderManage.InitData(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
               
            //用于判断该订单是节假日类型，在订单详情页面判断是否隐藏“处理完成”按钮
            info.B2CModel = base.GetModel();
            // The paid total and product type on this model decide the cancel state, the return
            // URL and whether refunds are offered.
            var orderModel = info.B2CModel.OrderModel;
            
            // Cancel state defaults to 204 and becomes 205 only for an unpaid order of product
            // type 1; for example TotalPaid 0 with ProductType 1 gives 205, while TotalPaid 100
            // keeps 204.
            int state = 204;
            // The return URL is encoded because it carries its own query string and is placed
            // inside the cancel dialog's query string.
            string url = Server.UrlEncode("/B2B/ManageOrder?action=B2B&code="+code);
            if (orderModel.TotalPaid.Value.Equals(0M) && orderModel.ProductType == 1)
                state = 205;
            // An unpaid order returns to the list after cancelling instead of back to ManageOrder.
            if (orderModel.TotalPaid.Value.Equals(0M))
                url = "/B2B/OrderIndex";
            // The order code is URL-encoded once and reused in every button link below.
            string urlCode = HttpUtility.UrlEncode(this.code);
            string canelBtn = "<input type=\"button\" class=\"btn_2\" value=\"取消订单\" style=\"color:Red;\" onclick=\"JqueryDialog.Open(this,'取消订单', '/B2CSubPage/CancelOrder?code=" + urlCode + "&state=" + state + "&url=" + url + "', 500, 160);\"/>";
            string ok = "<input type=\"button\" class=\"btn_2\" value=\"处理完成\" style=\"color:Green;\" onclick=\"if(confirm('确认要执行[处理完成]吗？'))location.href='/B2B/TYSignOK?code=" + urlCode + "';\"/>";
            string refundment = "<input type=\"button\" class=\"btn_3\" value=\"发起退款\" onclick=\"JqueryDialog.Open(this,'发起退款请求', '/B2CSubPage/RequestRefundment?code=" + urlCode + "&url=/B2B/OrderIndex', 500, 250);\"/>";
            string http = "<input type=\"button\" class=\"btn_5\" value=\"下载成团通知书和账单\" onclick=\"location.href='/B2BSubPage/PrintZTGroup?code=" + urlCode + "';\" />";
            string http1 = "<input type=\"button\" class=\"btn_4\" value=\"下载出团通知书\" onclick=\"location.href='/B2CSubPage/PrintOutGroup?code=" + urlCode + "';\" />";
            string http2 = "<input type=\"button\" class=\"btn_4\" value=\"下载出团余款账单\" onclick=\"location.href='/B2CSubPage/BalanceBilling?code=" + urlCode + "';\" />";

            // The cancel button is offered only when no cancel record exists for the order.
            if (!this._SerCancel.IsExist(this.code))
                ViewData["ShowButton"] = canelBtn;

            //已支付金额大于0并且已经取消订单，显示退款按钮
            if (!orderModel.TotalPaid.Value.Equals(0M) && this._SerCancel.IsExist(this.code))
                ViewData["ShowButton"] += refundment;

            // The order's get records, fetched with the filter values 0 and 1 and sorted by
            // descending Id; the sort does not change the checks below.
            var list = this._SerOrdersGet.GetList(code, new[] { 0, 1 }).OrderByDescending(a => a.Id).ToList();
            //用于特殊判断，如果订单已经从该流程进入下一个流程，处理完成按钮隐藏，如果是从别的流程进入该流程，需要员工点击处理完成，按钮才隐藏
            if (IsNormalProcess.HasValue && IsNormalProcess.Value == 1)
            { }
            else
            {
                // When IsNormalProcess is 0, the finish button depends on whether a 504 record
                // exists; when it is null the flag is taken as true and the next check decides.
                bool hasSupplierState = (IsNormalProcess.HasValue && IsNormalProcess.Value == 0) ? list.Exists(a => a.OperatState == 504) : true;
                // With IsNormalProcess 0 and no 504 record, the finish button is added at once.
                if (!hasSupplierState)
                {
                    // ViewData entries start as null, and appending a string to null gives just
                    // that string, so the first append needs no setup.
                    ViewData["ShowButton"] += ok;
                }
                else if (list.GroupBy(a => a.OperatState).Where(a => !new[] { 201, 503, 202, 501, 502, 503 }.Contains(a.Key.Value)).Count() == 0)
                {
                    // Adds the finish button only when every distinct OperatState among the
                    // records lies in the allowed set; an empty list passes, since its group count
                    // is 0.
                    ViewData["ShowButton"] += ok;
                }
            }

            //1.完成业务员绑定确认函操作
            //2.业务员绑定了出团通知书，供应商未上传
            //3.业务员绑定了出团通知书，供应商未确认上传
            //处理下载文件按钮    
            if (!string.IsNullOrEmpty(new TeamInGroupNoticeService().GetPath(this.code)))
                ViewData["ShowBtn"] += http;
            // The outgoing-notice and balance-bill download buttons each depend on their own path
            // returned by the outgoing group service.
            if (!string.IsNullOrEmpty(_SerOutGroup.GetPath(this.code).FilePath))
                ViewData["ShowBtn"] += http1;
            if (!string.IsNullOrEmpty(_SerOutGroup.GetPath(this.code).BalanceFilePath))
                ViewData["ShowBtn"] += http2;
            // The button HTML has gone into ViewData, while the returned model carries the order
            // data for the view.
            return info;
        }

        /// <summary>
        /// Builds the HTML for a list row's action cell; state is the order's current state and
        /// productType only matters for the "B2B" branch.
        /// </summary>
        public string QueryState(string actionName,string code, int state, 
                                    int productType)
        {
            #region HTML string
            // Image markup is shared by every branch; the confirm handler cancels the abandon link
            // unless the user agrees.
            string pickUp = "<img src='/Images/icon_btn_joystick.gif' title='领用订单'>";
            string goOnManage = "<img src='/Images/icon_cc_monitor.gif' title='继续处理订单'>";
            string abandon = "<img src='/Images/fq.gif' title='放弃订单' style='margin-right:2px;'>";
            string abandonConfirm = "onclick=\"if(confirm('确认要放弃吗？'))return true;return false;\"";
            #endregion

            // True when the current employee already holds a record for this order in this state;
            // continue and abandon links need it, pick-up links mostly do not.
            var isExist = B2CController._SerStateOrdersGet.IsStateExist(code, state, BELTETRA.Core.Web.GlobalContext.Current.UserInfo.EmployeeId);
            // The raw code is kept for the order lookup in the B2BResource branch, while the
            // encoded form goes into every link.
            string orderCode = code;
            code = HttpUtility.UrlEncode(code);
            // Each branch tests its state sets in order and returns on the first match; a branch
            // that matches nothing falls through to "--".
            switch (actionName)
            {
                // In this branch, states 407 and 402 are picked up into 401, and 408 and 405 into
                // 404.
                case "B2BSignOrder":
                    #region B2BSignOrder
                    //供应商确认节假日订单（“节假日外呼确认订单”、“节假日拒绝”）
                    if (new[] { 407, 402 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=401\">" + pickUp + "</a>";
                    if (new[] { 408, 405 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=404\">" + pickUp + "</a>";
                    // 401 and 404 offer continue plus abandon only to the holder; abandoning moves
                    // 401 to 402 and 404 to 405.
                    if (new[] { 401 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=402' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 404 }.Contains(state) && isExist)//联系客户状态的订单（处理订单与放弃可见）
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=405' " + abandonConfirm + ">" + abandon + "</a>";//放弃时转到待处理状态

                    // States 703, 207 and 509 are picked up into 206, and the holder of 206 can
                    // continue or abandon it to 207.
                    if (new[] { 703, 207,509 }.Contains(state))//特殊情况订单(无法联系客户及不接受报价的订单)
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=206\">" + pickUp + "</a>";
                    if (new[] {  206 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>"+
                            "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=207' " + abandonConfirm + ">" + abandon + "</a>";
                    #endregion
                    break;
                // Resource handling pairs each working state with its abandon state, such as 501
                // and 502, 412 and 413, 505 and 506, 507 and 508, and 513 and 514.
                case "B2BResource"://B2B操作资源
                    // State 0 is treated like 502, so an order with no state yet can be picked up
                    // into 501.
                    if (new[] { 0, 502 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=501\">" + pickUp + "</a>";
                    if (new[] { 203, 413 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=412\">" + pickUp + "</a>";
                    if (new[] { 501 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=502' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 412 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=413' " + abandonConfirm + ">" + abandon + "</a>";
                    // Because checks run in order, state 410 always matches here and picks up into
                    // 409.
                    if (new[] { 403, 410 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=409\">" + pickUp + "</a>";
                    if (new[] { 409 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=410' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 603, 410 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=409\">" + pickUp + "</a>";
                    // The holder of 604 gets continue plus abandon, and abandoning sends the order
                    // to 410.
                    if (new[] { 604 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=410' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 512 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=405' " + abandonConfirm + ">" + abandon + "</a>";
                    // States 406, 506 and 606 are picked up into 505.
                    if (new[] { 406, 506, 606 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=505\">" + pickUp + "</a>";
                    if (new[] { 505 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=506' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 507 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=508' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 514 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=513\">" + pickUp + "</a>";
                    if (new[] { 508 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=507\">" + pickUp + "</a>";
                    // For 204 and 105 the pick-up target depends on payment: a paid order goes to
                    // 507 and an unpaid one to 513.
                    if (new[] { 204, 105 }.Contains(state))
                    {
                        // The lookup uses the raw code saved before encoding.
                        var order = new VTOrdersService().GetOrdersByCode(orderCode);
                        if (!order.TotalPaid.Value.Equals(0M))
                            return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=507\">" + pickUp + "</a>";
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=513\">" + pickUp + "</a>";
                    }
                    if (state == 513 && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=514' " + abandonConfirm + ">" + abandon + "</a>";
                    break;
                // The B2B branch first works out the IsNormalProcess flag that is added to its
                // pick-up links.
                case "B2B":
                    #region B2B
                    // Starts at 0 and becomes 1 for states outside the exception set, or for some
                    // product types inside it.
                    string isNormalProcess = "&IsNormalProcess=0";
                    //异常处理
                    if (new[] { 503, 504, 202, 403, 405, 704, 404 }.Contains(state))
                    {
                        // For example, state 403 with product type 2 gives 1, state 503 with
                        // product type 2 keeps 0, and state 403 with product type 1 gives 1.
                        if (new[] { 2, 3, 4 }.Contains(productType) 
                            && !new int[]{ 503,504,202}.Contains(state))
                        { isNormalProcess = "&IsNormalProcess=1"; }
                        else if (new[] { 1 }.Contains(productType))
                            if(new[] { 403, 405 }.Contains(state))
                                isNormalProcess = "&IsNormalProcess=1";
                    }
                    else
                    { isNormalProcess = "&IsNormalProcess=1"; }

                    // Any state outside this list counts as not yet picked up and links to pick-up
                    // into 201; for example, state 503 with product type 2 gives
                    // state=201&IsNormalProcess=0.
                    if (!new[] { 201, 204, 403, 401, 404, 501, 505, 507, 801, 206,207,208,703, 511, 512, 513, 601, 604, 607, 609,
                                509,412,409,701 }
                              .Contains(state))//未领取的订单
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=201"+isNormalProcess+"\">" + pickUp + "</a>";

                    // Only the holder of a 201 order sees continue and abandon, and abandoning
                    // sets 202.
                    if (new[] { 201 }.Contains(state) && isExist)//已领取的订单（处理订单与继续处理与放弃可见）
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=202' " + abandonConfirm + ">" + abandon + "</a>";
                    // 403 and 405 are in the list above, so they reach this point and are picked
                    // up into 404 with the flag; state 403 with product type 1 gives
                    // state=404&IsNormalProcess=1.
                    if (new[] { 403, 405 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=404" + isNormalProcess + "\">" + pickUp + "</a>";
                    #endregion
                    break;
                // In this branch 407 and 602 are picked up into 601, 408 and 605 into 604, and 703
                // and 608 into 607.
                case "ShopSign":
                    #region ShopSign
                    //业务员确认节假日订单（“节假日外呼确认订单”、“联系不上客户”）
                    if (new[] { 407, 602 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=601\">" + pickUp + "</a>";
                    if (new[] { 408, 605 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=604\">" + pickUp + "</a>";
                    // The holder of 601 or 604 can continue, or abandon to 602 or 605.
                    if (new[] { 601 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=602' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 604 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=605' " + abandonConfirm + ">" + abandon + "</a>";
                    if (new[] { 703, 608 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?action=" + actionName + "&code=" + code + "&state=607\">" + pickUp + "</a>";
                    // The holder of 607 can continue or abandon to 608.
                    if (new[] { 607 }.Contains(state) && isExist)
                        return "<a href=\"/" + actionName + "/ManageOrder?action=" + actionName + "&code=" + code + "\">" + goOnManage + "</a>" +
                                "<a href='/" + actionName + "/AbandonOrder?action=" + actionName + "&code=" + code + "&state=608' " + abandonConfirm + ">" + abandon + "</a>";
                    // This pick-up link carries no action parameter.
                    if (new[] { 509, 608 }.Contains(state))
                        return "<a href=\"/" + actionName + "/OpenOrder?code=" + code + "&state=607\">" + pickUp + "</a>";

                    #endregion
                    break;

            }


     

            // Returned for any action name not in the switch and for any state that no branch
            // handled.
            return "--";
        }
    }
}
