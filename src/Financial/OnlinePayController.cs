/*
 * Lists online payments by arrival state and lets staff confirm them singly or in bulk. Three
 * integer states drive every query: 0 for payments still being confirmed, 1 for confirmed ones and
 * -1 for all. Each state is passed to QueryOnlinePay together with the dictionary XML path, which
 * each action resolves into xmlPath before querying. The index fills all three tabs, SearchCommon
 * refreshes one tab by state, and the confirm actions update the state and then re-read the data
 * they show.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation;

namespace Vacation.Controllers.Financial
{
    public class OnlinePayController : BaseController
    {
        private const string CurrentPageUrl = "/Views/Financial/OnlinePay/";
        private OnlinePayManageService _service = null;
        /// <summary>
        /// Arrival-state filters passed to the service; SearchCommon and DetailCommon compare
        /// incoming values against them.
        /// </summary>
        private int IsArrive0 = 0;  //确认中
        private int IsArrive1 = 1;  //已确认
        private int IsArriveAll = -1;  //查询
        /// <summary>
        /// Set at the start of each action through Server.MapPath, because the constructor runs
        /// before the controller has a request context.
        /// </summary>
        private string xmlPath = "";

        public OnlinePayController()
        {
            _service = new OnlinePayManageService();
        }

        public ActionResult SearchOnlinePay(OnlinePayQModel qModel)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            InitData();
            try
            {
                // Three separate queries with the same filter, one per tab.
                OnlinePayQModel model = new OnlinePayQModel
                {
                    ConfirmingList = _service.QueryOnlinePay(qModel, xmlPath, IsArrive0),
                    ConfirmedList = _service.QueryOnlinePay(qModel, xmlPath, IsArrive1),
                    QueryList = _service.QueryOnlinePay(qModel, xmlPath, IsArriveAll)
                };
                return View(CurrentPageUrl + "OnlinePayIndex.aspx", model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
           
        }
        
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchCommon(OnlinePayQModel qModel)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            InitData();
            // The incoming model is reused so that the filter values go back to the view along
            // with the refreshed list.
            OnlinePayQModel model = qModel;
            string name = "OnlineConfirmingList.ascx";
            string pagename = "OnlinePayIndex.aspx";
            try
            {
                // For example, QueryIsArrive 1 fills only ConfirmedList and picks
                // OnlineConfirmedList.ascx. Any value other than 0, 1 or -1 fills all three lists,
                // and the partial name stays OnlineConfirmingList.ascx.
                int isArrive = qModel.QueryIsArrive;
                if (isArrive == IsArrive0)
                {
                    model.ConfirmingList = _service.QueryOnlinePay(qModel, xmlPath, isArrive);
                    name = "OnlineConfirmingList.ascx";
                }
                else if (isArrive == IsArrive1)
                {
                    model.ConfirmedList = _service.QueryOnlinePay(qModel, xmlPath, isArrive);
                    name = "OnlineConfirmedList.ascx";
                }
                else if (isArrive == IsArriveAll)
                {
                    model.QueryList = _service.QueryOnlinePay(qModel, xmlPath, isArrive);
                    name = "Query.ascx";
                }
                else
                {
                    model.ConfirmingList = _service.QueryOnlinePay(qModel, xmlPath, IsArrive0);
                    model.ConfirmedList = _service.QueryOnlinePay(qModel, xmlPath, IsArrive1);
                    model.QueryList = _service.QueryOnlinePay(qModel, xmlPath, IsArriveAll);
                }
                // Only Ajax requests get the tab partial; a normal request gets the whole index
                // page.
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + name, model);
                return View(CurrentPageUrl + pagename, model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// 批量确认到账
        /// </summary>
        /// <param name="YesTradeNos"></param>
        /// <returns></returns>
        public ActionResult ConfirmMoneyAll(string YesTradeNos)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            InitData();
            string[] tradeNos = null;
            try
            {
                // Uses the same trailing-separator format as the pay-in codes: "T1$T2$" yields
                // ["T1","T2"]. A string of length 0 or 1 updates nothing, and a null one throws
                // into the Error view.
                if (YesTradeNos.Length > 1)
                {
                    YesTradeNos = YesTradeNos.Substring(0, YesTradeNos.Length - 1);
                    tradeNos = YesTradeNos.IndexOf('$') == -1 ? new[] { YesTradeNos } : YesTradeNos.Split('$');
                    _service.UpdateDaoZhangStatusAll(tradeNos);
                }
                // All tabs are reloaded with empty filters, so any search the user had applied is
                // not kept.
                OnlinePayQModel model = new OnlinePayQModel
                {
                    ConfirmingList = _service.QueryOnlinePay(new OnlinePayQModel(), xmlPath, IsArrive0),
                    ConfirmedList = _service.QueryOnlinePay(new OnlinePayQModel(), xmlPath, IsArrive1),
                    QueryList = _service.QueryOnlinePay(new OnlinePayQModel(), xmlPath, IsArriveAll)
                };
                
                return View(CurrentPageUrl + "OnlineConfirmingList.ascx", model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
    
            
        }
        /// <summary>
        /// 确认到账
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult ConfirmMoney(PayNewOrderNoModel model)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            try
            {
                // The update must run first so that the re-read detail, queried with the confirmed
                // state, reflects the change.
                _service.UpdateDaoZhangStatus(model);
                model = _service.GetPayNewOrderNoByPayInCode(model, IsArrive1, xmlPath);
                return View(CurrentPageUrl + "DetailOnlineConfirming.aspx", model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }
        
        /// <summary>
        /// 明细
        /// </summary>
        /// <param name="PayNewOrderId"></param>
        /// <returns></returns>
        public ActionResult DetailCommon(int PayNewOrderId, int IsArrive)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            string page = "DetailCommon.aspx";
            try
            {
                PayNewOrderNoModel model = new PayNewOrderNoModel { Id = PayNewOrderId };
                model = _service.GetPayNewOrderNoByPayInCode(model, IsArrive, xmlPath);
                // Only state 0 opens DetailOnlineConfirming.aspx, the same page ConfirmMoney
                // returns. State 1 and every other value fall back to DetailCommon.aspx.
                if (IsArrive == IsArrive1)
                {
                    page = "DetailCommon.aspx";
                }
                else if (IsArrive == IsArrive0){
                    page = "DetailOnlineConfirming.aspx";
                }
                else
                {
                    page = "DetailCommon.aspx";
                }
                return View(CurrentPageUrl + page, model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// Only the list actions call this; ConfirmMoney and DetailCommon render without these
        /// dropdown sources.
        /// </summary>
        private void InitData()
        {
            ViewData["PayChannelType"] = Dictionary.FindDictionary("PayChannel");           //收款方式
            ViewData["ReceiptState"] = Dictionary.FindDictionary("DaozhangState");           //回执状态
        }
    }
}
