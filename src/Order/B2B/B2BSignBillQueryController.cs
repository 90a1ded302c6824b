/*
 * Serves the sign-bill pages for B2B orders. The list actions each load one page of ten orders
 * from VtOrdersService, fill in readable pay-state and operate-state names from the XML
 * dictionary, and render one of several SignBill views. Claiming an order stores a
 * VtOrdersGetModel record, moves the order's operate state on and redirects to the manage page.
 * That page renders through ModifyOrder, whose ShowButton chooses HTML buttons from product type,
 * IsSum, operate state and the actionName query value. SignOK advances the operate state once
 * more, and QueryState builds the per-row links the list views show, escaping the order code
 * before it enters markup.
 */
#region using

using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

#endregion using

namespace Vacation.Controllers.Order.B2B
{
    /// <summary>
    /// 订单管理-签单查询（出港部审核请款单）
    /// </summary>
    public class B2BSignBillQueryController : OrderManageController
    {
        /// <summary>
        /// Order service used by every list action; one instance is created per controller in the
        /// constructor.
        /// </summary>
        private readonly VtOrdersService _service;
        /// <summary>
        /// Reader over Dictionary.xml that resolves a category and key to a display name; shared by
        /// the drop-down setup and the list conversion.
        /// </summary>
        private readonly XMLTools _tools;

        public B2BSignBillQueryController()
        {
            _service = new VtOrdersService();
            // The path is mapped through HttpContext.Current, so this controller can only be
            // constructed while a request is being served.
            _tools = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Each of the three drop-downs follows the same pattern: an entry's key becomes the
            // item Value and its display name the Text, then a placeholder with Value "0" is
            // appended at the end and marked Selected.
            var dictionaryList = _tools.GetDictionaryList("OrderState");
            var orderStateItems = dictionaryList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }).ToList();
            orderStateItems.Add(new SelectListItem { Selected = true, Text = "--请选择--", Value = "0" });
            ViewData["OrderState"] = orderStateItems;

            dictionaryList = _tools.GetDictionaryList("PayState");
            var payStateItems = dictionaryList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }).ToList();
            payStateItems.Add(new SelectListItem { Selected = true, Text = "--请选择--", Value = "0" });
            ViewData["PayState"] = payStateItems;

            dictionaryList = _tools.GetDictionaryList("PayType");
            var payTypeItems = dictionaryList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }).ToList();
            payTypeItems.Add(new SelectListItem { Selected = true, Text = "--请选择--", Value = "0" });
            ViewData["PayType"] = payTypeItems;
        }

        /// <summary>
        /// 初始化订单列表数据(转化数据)
        /// </summary>
        /// <param name="model"></param>
        private void InitListData(B2BOrdersQModels model)
        {
            foreach (var item in model.OrderList)
            {
                // OrderList must already be set when this runs, since foreach over a null list
                // throws; each numeric state is turned into a string so it can be looked up as a
                // dictionary key.
                item.PayStateName = _tools.GetDictionary("PayState", item.PayState.ToString());
                item.OperateStateName = _tools.GetDictionary("OperateState", item.OperateState.ToString());
            }
        }

        //初始化
        public ActionResult InitPage()
        {
            // 初始化数据-字典类数据加载
            this.InitData();
            // Only InitPage loads the drop-down data; the other list actions render their partial
            // views without it, always starting at page 1 with a page size of 10.
            var model = new B2BOrdersQModels();
            model.OrderList = _service.QueryTeamOrders(1, 10);//默认查询已签未签单
            this.InitListData(model);
            return View("SignBillQuery", model);
        }

        //初始化已签未签单
        public ActionResult TeamOrders()
        {
            var model = new B2BOrdersQModels();
            model.OrderList = _service.QueryTeamOrders(1, 10);//默认查询已签未签单
            this.InitListData(model);
            return View("SignBillTeamOrders", model);
        }
        //初始化已签未签单
        public ActionResult TeamOrdersPaging(B2BOrdersQModels model)
        {
            // Paging actions take the page index from the bound model's PagedSetting and keep the
            // page size at 10, so it must stay equal to the size the first-page actions use.
            model.OrderList = _service.QueryTeamOrders(model.PagedSetting.PagedIndex, 10);//默认查询已签未签单
            this.InitListData(model);
            return View("SignBillTeamOrders", model);
        }

        //初始化散客订单
        public ActionResult OutTeamOrders()
        {
            var model = new B2BOrdersQModels();
            // Same flow as the team-order list, but reads from QueryOutTeamOrders into its own
            // view.
            model.OrderList = _service.QueryOutTeamOrders(1, 10);
            this.InitListData(model);
            return View("SignBillOutTeamOrders", model);
        }
        //散客订单分页
        public ActionResult OutTeamOrdersPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.QueryOutTeamOrders(model.PagedSetting.PagedIndex, 10);
            this.InitListData(model);
            return View("SignBillOutTeamOrders", model);
        }
        //待处理订单
        public ActionResult PendingOrders()
        {
            var model = new B2BOrdersQModels();
            // Scoped to the signed-in employee's ID from GlobalContext, so each user only sees
            // their own claimed orders.
            model.OrderList = _service.QueryMyGetOrder(GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            this.InitListData(model);
            return View("SignBillQueryMyGetOrder", model);
        }
        //已处理订单
        public virtual ActionResult ProcessOkOrders()
        {
            var model = new B2BOrdersQModels();
            // Also scoped to the current employee, starting at page 1; ProcessOkOrdersPaging
            // repeats the query for the requested page.
            model.OrderList = _service.QueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            this.InitListData(model);
            return View("SignBillProcessOkOrders", model);
        }
        //已处理订单
        public ActionResult ProcessOkOrdersPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.QueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, model.PagedSetting.PagedIndex, 10);
            this.InitListData(model);
            return View("SignBillProcessOkOrders", model);
        }

        //查询订单
        public virtual ActionResult QueryOrders(B2BOrdersQModels model)
        {
            // Filters by the search criteria in model.OrderModel and always returns page 1;
            // QueryOrderPaging reuses the same criteria with the posted page index.
            model.OrderList = _service.QueryAllOrdes(model.OrderModel, 1, 10);
            this.InitQueryListData(model);
            return View("SignBillQueryList", model);
        }
        //查询订单列表分页
        public ActionResult QueryOrderPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.QueryAllOrdes(model.OrderModel, model.PagedSetting.PagedIndex, 10);
            this.InitQueryListData(model);
            return View("SignBillQueryList", model);
        }
        //查询订单列表数据初始化
        private void InitQueryListData(B2BOrdersQModels model)
        {
            VtOrdersGetService getService = new VtOrdersGetService();
        }
        #region 操作

        //签单按扭（已签未签单 /待处理订单页面 确认按扭)
        public void GetOrder(string code, int state)
        {
            // The incoming state is normalised before it is stored: 407, 402 and 503 become 401,
            // 408 and 405 become 404, and any other value passes through unchanged. For example,
            // state 402 becomes 401, which later gives role "1".
            VtOrdersGetService getService = new VtOrdersGetService();
            if (state == 407 || state == 402 || state == 503)
            {
                state = 401;
            }
            if (state == 408 || state == 405)
            {
                state = 404;
            }
            //领取订单
            VtOrdersGetModel model = new VtOrdersGetModel
            {
                OrdersGetState = 1,//订单领取状态
                IpLocation = System.Web.HttpContext.Current.Request.UserHostAddress,//IP信息
                RoleId = "FE64ED99-9740-4D5E-A4A0-CBD1ABF1BE78", //签单专员角色id其他面页默认
                OrdersGetName = GlobalContext.Current.UserInfo.Name, //领取人名称
                OrdersGetEmployee = GlobalContext.Current.UserInfo.EmployeeId,//领取员工号
                OrdersCode = code,//订单号
                OperatState = state
            };
            // The claim record is stored before the order's operate state is changed, and both use
            // the normalised state.
            getService.AddOrdersGet(model);

            //修改订单状态为已领取
            _service.UpdateOperateState(code, state);
            //跳转到订单详细页面
            var role = state == 401 ? "1" : "2";
            // The redirect is written straight to the response rather than returned as a result;
            // role is "1" when the normalised state is 401 and "2" for anything else.
            System.Web.HttpContext.Current.Response.Redirect("~/OrderManage/InitManagePage" + "?code=" + code + "&role=" + role);
        }
        /// <summary>
        /// Builds the order-management model from the current code and the dictionary path,
        /// attaches the order, and fills ViewData["ShowButton"] through ShowButton before rendering
        /// B2BOrderManage.aspx.
        /// </summary>
        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            //构建订单管理对像
            var ordersManage = _orderManage.InitData(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            //构加订单
            ordersManage.B2CModel = GetModel();
            // An empty or missing MyRole falls back to "3".
            ordersManage.MyRole = MyRole.IsNullOrEmpty() ? "3" : MyRole;
            //修改按扭组装
            this.ShowButton();
            return View("/Views/OrderManage/B2BOrderManage.aspx", ordersManage);
        }
        //从待处理订单那里签单中管理界面
        public override ActionResult OpenOrder()
        {
            //领单
            CollarOrder();
            // OpenOrder runs CollarOrder first and then renders the same page as ManageOrder, so
            // the only difference between the two entry points is that claim step.
            return ModifyOrder();
        }
        //签单中管理按钮
        public override ActionResult ManageOrder()
        {
            //从列表页面管理带过来
            return ModifyOrder();
        }
        //签单确认
        public string SignOK()
        {
            // Transitions: state 404 with ProductType 1, or ProductType 2 with IsSum 1, goes to
            // 100; state 404 in every other case goes to 406; state 401 goes to 403; any other
            // state changes nothing. Each transition updates the claim record, then the order,
            // then writes a type-2 record named after the new state.
            var model = base.GetOrderModel;
            //签单中确认办理
            if (model.OperateState == 404)
            {
                //如果是散拼，或是团款
                if (model.ProductType == 1 ||
                    (model.ProductType == 2 && model.IsSum == 1))
                {
                    //确认签单
                    UpdateOrdersGet(code, 0, model.OperateState, 100);
                    _SerOrderservice.UpdateOperateState(code, 100);
                    // The record text is the dictionary display name of the new state, so it
                    // follows whatever Dictionary holds under OperateState.
                    InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "100").Value);
                }
                else//如果散客的订单
                {
                    //确认签单
                    UpdateOrdersGet(code, 0, model.OperateState, 406);
                    _SerOrderservice.UpdateOperateState(code, 406);
                    InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "406").Value);
                }
            }
            else if (model.OperateState == 401)
            {
                //确认签单
                UpdateOrdersGet(code, 0, model.OperateState, 403);
                _SerOrderservice.UpdateOperateState(code, 403);
                InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "403").Value);
            }
            // A script string is returned instead of a redirect, so the browser goes back to
            // InitPage whether or not the state changed.
            return "<script type=\"text/javascript\">location.href = '/B2BSignBillQuery/InitPage';</script>";
        }
        #endregion

        #region 页面内部使用的方法
        /// <summary>
        /// 转化订单领取操作超链
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static string QueryState(string actionName, string code, int state)
        {

            // The order code is URL-encoded and then attribute-encoded once, because every link
            // below puts it inside an href query string.
            code = UrlArg(code);
            string pickUp = "<img src='/Images/icon_btn_joystick.gif' title='领用订单'>";
            string goOnManage = "<img src='/Images/icon_cc_monitor.gif' title='继续处理订单'>";
            string abandon = "<img src='/Images/fq.gif' title='放弃订单' style='margin-right:2px;'>";
            // Attached to each abandon link so the link is followed only when the user confirms
            // the prompt.
            string abandonConfirm = "onclick=\"if(confirm('确认要放弃吗？'))return true;return false;\"";
            // Links depend on the calling controller and the current state; a pick-up link carries
            // the state OpenOrder will apply, and an abandon link carries the state AbandonOrder
            // receives. A state that matches nothing falls through a break and returns "--".
            switch (actionName)
            {
                //已签未签单
                case "B2BSignBillQuery":
                    // For example, state 407 gives a pick-up link with state=401, and state 404
                    // gives continue and abandon links, with the abandon link carrying 402.
                    if (new[] { 407, 402 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=401\">" + pickUp + "</a>";
                    }
                    else if (new[] { 408 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=404\">" + pickUp + "</a>";
                    }
                    else if (new[] { 401, 404 }.Contains(state))
                    {
                        //继续办理
                        return "<a href=\"/" + actionName + "/ManageOrder?actionName=" + actionName + "&code=" + code + "\">" + goOnManage + "</a><a href='/" + actionName + "/AbandonOrder?actionName=" + actionName + "&code=" + code + "&state=402' " + abandonConfirm + ">" + abandon + "</a>";
                    }
                    break;
                //已签待复核
                case "ResourceCheck":
                    // ResourceCheck pairs states: 0 is picked up as 501, 203 as 401, 403 as 404
                    // and 406 as 505. States 501, 401, 404/512 and 505 get continue links, with
                    // abandon states 502, 402, 405 and 506 respectively.
                    if (new[] { 0 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=501\">" + pickUp + "</a>";
                    }
                    else if (new[] { 203 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=401\">" + pickUp + "</a>";
                    }
                    else if (new[] { 501 }.Contains(state))
                    {
                        //继续办理
                        return "<a href=\"/" + actionName + "/ManageOrder?actionName=" + actionName + "&code=" + code + "\">" + goOnManage + "</a><a href='/" + actionName + "/AbandonOrder?actionName=" + actionName + "&code=" + code + "&state=502' " + abandonConfirm + ">" + abandon + "</a>";
                    }
                    else if (new[] { 401 }.Contains(state))
                    {
                        //继续办理
                        return "<a href=\"/" + actionName + "/ManageOrder?actionName=" + actionName + "&code=" + code + "\">" + goOnManage + "</a><a href='/" + actionName + "/AbandonOrder?actionName=" + actionName + "&code=" + code + "&state=402' " + abandonConfirm + ">" + abandon + "</a>";
                    }
                    else if (new[] { 403 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=404\">" + pickUp + "</a>";
                    }
                    else if (new[] { 404, 512 }.Contains(state))
                    {
                        //继续办理
                        return "<a href=\"/" + actionName + "/ManageOrder?actionName=" + actionName + "&code=" + code + "\">" + goOnManage + "</a><a href='/" + actionName + "/AbandonOrder?actionName=" + actionName + "&code=" + code + "&state=405' " + abandonConfirm + ">" + abandon + "</a>";
                    }
                    else if (new[] { 406 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=505\">" + pickUp + "</a>";
                    }
                    else if (new[] { 505 }.Contains(state))
                    {
                        //继续办理
                        return "<a href=\"/" + actionName + "/ManageOrder?actionName=" + actionName + "&code=" + code + "\">" + goOnManage + "</a><a href='/" + actionName + "/AbandonOrder?actionName=" + actionName + "&code=" + code + "&state=506' " + abandonConfirm + ">" + abandon + "</a>";
                    }
                    break;
                case "Merchandiser":
                    // The test is negated: every state outside this list, including 0 or 202, gets
                    // a pick-up link with state 201. Of the listed states, only 201 and 403
                    // produce links, and the rest return "--".
                    if (!new[] { 504, 401, 404, 501, 505, 507, 201, 403 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=201\">" + pickUp + "</a>";
                    }
                    else if (new[] { 201 }.Contains(state))
                    {
                        //继续办理
                        return "<a href=\"/" + actionName + "/ManageOrder?actionName=" + actionName + "&code=" + code + "\">" + goOnManage + "</a><a href='/" + actionName + "/AbandonOrder?actionName=" + actionName + "&code=" + code + "&state=202' " + abandonConfirm + ">" + abandon + "</a>";
                    }
                    else if (new[] { 403 }.Contains(state))
                    {
                        return "<a href=\"/" + actionName + "/OpenOrder?actionName=" + actionName + "&code=" + code + "&state=404\">" + pickUp + "</a>";
                    }
                    break;
                default: break;
            }
            return "--";
        }

        /// <summary>
        /// 打印成团通知书
        /// </summary>
        /// <returns></returns>
        public ActionResult PrintZTGroup()
        {
            // Gets the file URL for the current order, opens it as a stream over WebClient, and
            // writes an operator record before the file is returned.
            var noticeService = new TeamInGroupNoticeService();
            string url = noticeService.GetPath(code);
            Stream stream = new WebClient().OpenRead(url);
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, "下载成团通知书和账单");
            // The download name is the URL-encoded form of the full file URL, served with the
            // content type application/save.
            return File(stream, "application/save", @Url.Encode(url));
        }

        private static string UrlArg(string value)
        {
            // For values placed in an href query string: URL-encoded first, then
            // HTML-attribute-encoded for the surrounding attribute.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(value));
        }

        private static string ScriptArg(string value)
        {
            // For values placed inside a JavaScript string literal in an onclick attribute.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(value));
        }

        private static string ScriptUrlArg(string value)
        {
            // For URL query values inside a JavaScript string inside an attribute; the encodings
            // are applied from the innermost context outward: URL, then script, then attribute.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value)));
        }

        /// <summary>
        /// 修改订单中页面-按钮显示隐藏控制方法
        /// </summary>
        public void ShowButton()
        {
            #region 取值与初始化
            // actionName chooses the button set only for orders whose ProductType is not 1; the
            // ProductType 1 branch ignores it.
            var actionName = Request.QueryString["actionName"];//来自哪个页面，已做不同处理
            var model = base.GetOrderModel;
            // Escaped once here and reused in every onclick URL below.
            var codeUrl = ScriptUrlArg(code);
            //取消订单
            string cancelOrder = "<input type=\"button\" class=\"btn_2\" value=\"取消订单\" style=\"color:Red;\" onclick=\"JqueryDialog.Open(this,'取消订单', '/B2CSubPage/CancelOrder?code=" + codeUrl + "&state=204&url=/Merchandiser/InitOrdersQuery', 500, 160);\"/>";// 取消订单
            //跟团、半自助 外呼确认订单
            string CallInfo = "<input type=\"button\" class=\"btn_2\" value=\"外呼确认\" onclick=\"if(confirm('确认要执行[外呼确认]吗？'))location.href='/Merchandiser/TYSignOK?code=" + codeUrl + "';\"/>";

            string PDF = "<input type=\"button\" class=\"btn_5\" value=\"下载成团通知书和账单\" onclick=\"location.href='/B2BSignBillQuery/PrintZTGroup?code=" + codeUrl + "';\" />";
            //确认收款
            string ConfirmMoney = "<input type=\"button\" class=\"btn_3\" value=\"确认收款\" onclick=\"popCheckGathering(this,'" + ScriptArg(code) + "','" + ScriptArg(Convert.ToString(model.TeamNum)) + "');\" />";
            //签单完成
            string SignComplete = "<input type=\"button\" class=\"btn_3\" value=\"签单完成\" onclick=\"if(confirm('确认要执行[签单完成]吗？'))location.href='/B2BSignBillQuery/SignOK?code=" + codeUrl + "';\"/>";
            //下载出团通知书
            var outNoticePDF = "<input type=\"button\" class=\"btn_4\" value=\"下载出团通知书\" onclick=\"location.href='/B2CSubPage/PrintOutGroup?code=" + codeUrl + "';\" />";
            //下载出团余款账单
            var balanceBillingPDF = "<input type=\"button\" class=\"btn_4\" value=\"下载出团余款账单\" onclick=\"location.href='/B2CSubPage/BalanceBilling?code=" + codeUrl + "';\" />";

            #endregion
            //资源确认存在
            var resourceOK = "<input type=\"button\" class=\"btn_4\" value=\"资源确认存在\" style=\"color:#76A41C;\" onclick=\"JqueryDialog.Open(this,'资源确认存在', '/B2CSubPage/OKResourceDialog?code=" + codeUrl + "&Url=/ResourceCheck/InitOrdersQuery', 350, 120);\"/>";
            //资源不存在
            var resourceLose = "<input type=\"button\" class=\"btn_4\" value=\"资源不存在\" id=\"ResourceLose\" style=\"color:Red;\" />";
            //构建成团通知书与单据
            var TeamBill = "<input type=\"button\" class=\"btn_4\" value=\"制作成团通知书和帐单\" id=\"CreateTeamNotice\" />";
            //制作出团通知书按钮
            var orderSheetBtn = "<input type=\"button\" id=\"teamOut\" value=\"制作出团通知书\" class=\"btn_4\" />";
            //供应商结算
            var settlement = "<input type=\"button\" id=\"PayMoneybtn\" value=\"供应商结算\" class=\"btn_4\" />";
            // Add throws if the key is already present, so ShowButton must run only once per
            // request; the later += on this entry concatenates the button strings in order.
            ViewData.Add("ShowButton", "");
            #region 显示按钮
            // Buttons accumulate in this order. For example, with IsSum 2 and state 401 the result
            // is ConfirmMoney, then PDF and SignComplete; the balance bill is skipped because the
            // state is 401. With IsSum 2, state 404, TotalAccounts 1000 and TotalPaid 600, the
            // result is ConfirmMoney, outNoticePDF, balanceBillingPDF and SignComplete.
            if (model.ProductType == 1)//团款
            {
                if (model.IsSum == 1 && model.OperateState == 401)
                {
                    ViewData["ShowButton"] += ConfirmMoney;//展示确认收款
                }
                else if (model.IsSum == 2)
                {
                    ViewData["ShowButton"] += ConfirmMoney;//展示确认收款
                }
                if (model.OperateState == 404)
                {
                    ViewData["ShowButton"] += outNoticePDF; //展示下载出团通知书
                }
                if (model.IsSum == 2 && model.TotalAccounts != model.TotalPaid && model.OperateState != 401)
                {
                    ViewData["ShowButton"] += balanceBillingPDF; //展示下载余款账单
                }
                if (new[] { 401 }.Contains(model.OperateState))
                {
                    ViewData["ShowButton"] += PDF + SignComplete; //展示下载成团通知书和账单
                }
                if (new[] { 404 }.Contains(model.OperateState))
                {
                    ViewData["ShowButton"] += SignComplete;//展示签单完成
                }
            }
            else
            {
                switch (actionName)
                {
                    case "ResourceCheck":
                        // Checks are independent ifs, but since each tests a different state, at
                        // most one of them adds buttons.
                        if (model.OperateState == 401)
                        {
                            ViewData["ShowButton"] += TeamBill;
                        }
                        //展示“供应商结算”
                        if (new[] { 404, 512 }.Contains(model.OperateState))
                        {
                            ViewData["ShowButton"] += settlement;
                            ViewData["ShowButton"] += orderSheetBtn;
                            //后面添加线下支付的查询超链,链接到审核列表页
                            Session["Url"] = "/ResourceCheck/ManageOrder?actionName=ResourceCheck&code=" + code;
                        }
                        if (model.OperateState == 501)
                        {
                            ViewData["ShowButton"] += resourceOK + resourceLose;
                        }
                        if (model.OperateState == 505)
                        {
                            //后面添加线下支付的查询超链,链接到列表页
                            Session["Url"] = "/ResourceCheck/InitOrdersQuery";
                            ViewData["ShowButton"] += settlement;
                        }
                        break;
                    case "B2BSignBillQuery":
                        // In state 401 the buttons appear for IsSum 1, or for IsSum 2 while
                        // TotalPaid is below TotalAccounts. For example, IsSum 2 with 1000 paid of
                        // 1000 shows nothing.
                        if (model.OperateState == 401 && (model.IsSum == 1 || (model.IsSum == 2 && model.TotalPaid < model.TotalAccounts)))
                        {
                            ViewData["ShowButton"] += PDF + ConfirmMoney + SignComplete;
                        }
                        if (model.OperateState == 404)
                        {
                            ViewData["ShowButton"] += outNoticePDF;
                            // Any difference between paid and owed, in either direction, shows the
                            // balance bill; ConfirmMoney below additionally needs IsSum 2 and an
                            // underpayment.
                            if (model.TotalPaid != model.TotalAccounts)
                            {
                                ViewData["ShowButton"] += balanceBillingPDF;
                            }
                            if (model.IsSum == 2 && model.TotalPaid < model.TotalAccounts)
                            {
                                ViewData["ShowButton"] += ConfirmMoney;
                            }
                            ViewData["ShowButton"] += SignComplete;
                        }
                        break;

                    case "Merchandiser":
                        // Merchandiser orders get the call-confirm and cancel buttons only in
                        // state 201.
                        if (model.OperateState == 201)
                        {
                            ViewData["ShowButton"] += CallInfo + cancelOrder;
                        }
                        break;
                    default: break;
                }
            }
            #endregion
        }
        #endregion
    }
}
