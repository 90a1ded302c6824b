/*
 * Handles hot-selling vacation orders. Hot-order searches and the hot-order detail go through
 * HotOrderManagerService, given the path of Dictionary.xml. Listing, paging and filtered search of
 * regular orders use the order service inherited from B2CController, tagging each model with
 * Action "HotOrder" and paging ten rows at a time. InitData reads the same Dictionary.xml to fill
 * ViewData with dropdown lists before the search pages render. Most actions return a partial view
 * for Ajax requests and a full view otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Pager;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using OrderQModel = BELTETRA.NewModels.QModel.Vacation.OrderQModel.B2CQueryOrder;
using System.Web.UI.WebControls;
using System.Data;
using Vacation.Controllers.Order;

namespace Vacation.Controllers
{
    /// <summary>
    /// 热卖订单控制器
    /// </summary>
    public class HotOrderController : B2CController
    {
        /// <summary>
        /// Built once per controller instance in the constructor, so every action of a request uses
        /// the same service object.
        /// </summary>
        HotOrderManagerService _service = null;

        public HotOrderController()
        {
            _service = new HotOrderManagerService();
        }

        /// <summary>
        /// 查询热卖订单
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchOrder(HotOrderQModel qModel)
        {
            // InitData runs first so the dropdown lists are in ViewData for whichever view is
            // chosen below.
            InitData();
            // The incoming qModel only serves as search criteria; results go into a fresh model,
            // so the criteria are not passed back to the view.
            HotOrderQModel _qModel = new HotOrderQModel();
            _qModel.OrdersDetailModelList = _service.QueryHotOrders(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            if (Request.IsAjaxRequest())
                return PartialView("HotOrderList", _qModel);
            else
                return View("SearchHotOrder", _qModel);
        }

        /// <summary>
        /// 订单列表(从订单查询到热卖订单的跳转)
        /// </summary>
        /// <param name="PagedIndex">第几页</param>
        /// <returns></returns>
        public ActionResult OrderList(int PagedIndex)
        {
            OrderQModel qModel = new OrderQModel();
            qModel.Action = "HotOrder";
            // Queries with no filter parameters, the fixed array 1 to 5 and a null model, then
            // keeps one page of ten rows. ProcessingOrderSetPage runs the same query but fills
            // OrderList instead of QueryOrderList and renders a shared partial.
            qModel.QueryOrderList = _SerOrderservice.QueryList(new Parameter[] { }, new[] { 1, 2, 3, 4, 5 }, null).ToPagedList(PagedIndex, 10);
            return View("/Views/HotOrder/OrderList.aspx", qModel);
        }

        /// <summary>
        /// 订单列表分页
        /// </summary>
        /// <param name="PagedIndex"></param>
        /// <returns></returns>
        public override ActionResult ProcessingOrderSetPage(int PagedIndex)
        {
            OrderQModel qModel = new OrderQModel();
            qModel.Action = "HotOrder";
            qModel.OrderList = _SerOrderservice.QueryList(new Parameter[] { }, new[] { 1, 2, 3, 4, 5 }, null).ToPagedList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", qModel);
        }

        /// <summary>
        /// 订单查询
        /// </summary>
        /// <param name="_model"></param>
        ///<param name="PagedIndex"></param> 
        /// <returns></returns>
        [HttpPost]
        public override ActionResult SearchOrder(VtOrdersModel _model, int PagedIndex)
        {
            OrderQModel qModel = new OrderQModel();
            qModel.Action = "HotOrder";
            // Numeric fields are sent as strings typed Int32, and OrderSource is sent as a string.
            // The model is also passed to QueryList along with these parameters.
            Parameter[] parameters =
                 new Parameter[] {  
                           new Parameter("OrdersCode", DbType.String, _model.OrdersCode),
								new Parameter("OrderState", DbType.Int32, _model.OrderState.ToString()),
								new Parameter("PayState", DbType.Int32, _model.PayState.ToString()),
								new Parameter("PayType", DbType.Int32, _model.PayType.ToString()),
								new Parameter("LinkManName", DbType.String, _model.LinkManName),
								new Parameter("LinkManMobile", DbType.String, _model.LinkManMobile),
								new Parameter("TeamNum", DbType.String, _model.TeamNum),
								new Parameter("OrderSource", DbType.String, _model.OrderSource.ToString())
				                };
            var list = _SerOrderservice.QueryList(parameters, new[] { 1, 2, 3, 4, 5 }, _model);

            #region "添加时间的查询条件"

            // Date ranges come from raw form fields rather than the bound model. Each pair filters
            // only when both bounds are non-empty, so a one-sided range is ignored. Pairs 1–2
            // filter CreateDate, 3–4 LeaveDate and 5–6 FinalPayTime. Only the date part of each
            // order value is compared, and both bounds are inclusive, so an order made late on the
            // end day still passes.
            string CreateDate1 = Request.Form["CreateDate1"];
            string CreateDate2 = Request.Form["CreateDate2"];
            string CreateDate3 = Request.Form["CreateDate3"];
            string CreateDate4 = Request.Form["CreateDate4"];
            string CreateDate5 = Request.Form["CreateDate5"];
            string CreateDate6 = Request.Form["CreateDate6"];
            if (!string.IsNullOrEmpty(CreateDate1) && !string.IsNullOrEmpty(CreateDate2))
                list = list.FindAll(item => Convertor.ToDateTime(item.CreateDate.ToShortDateString()) >= Convertor.ToDateTime(CreateDate1) && Convertor.ToDateTime(item.CreateDate.ToShortDateString()) <= Convertor.ToDateTime(CreateDate2));
            //接团时间
            if (!string.IsNullOrEmpty(CreateDate3) && !string.IsNullOrEmpty(CreateDate4))
                list = list.FindAll(item => Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) >= Convertor.ToDateTime(CreateDate3) && Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) <= Convertor.ToDateTime(CreateDate4));
            if (!string.IsNullOrEmpty(CreateDate5) && !string.IsNullOrEmpty(CreateDate6))
                list = list.FindAll(item => Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) >= Convertor.ToDateTime(CreateDate5) && Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) <= Convertor.ToDateTime(CreateDate6));
            #endregion
            #region 添加产品名称的查询条件
            // Substring match on the product name. String.Contains compares ordinally, so the
            // match is case-sensitive.
            if (!string.IsNullOrEmpty(_model.ProduceName))
                list = list.FindAll(item => item.ProduceName.Contains(_model.ProduceName));
            #endregion
            // Paging comes after all in-memory filters, so pages and counts reflect the filtered
            // list.
            qModel.QueryOrderList = list.ToPagedList(PagedIndex, 10);

            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", qModel);
        }



        /// <summary>
        /// 预订热卖线路(查询线路)
        /// </summary>
        public ActionResult SearchOrderbook(HotOrderQModel qModel)
        {
            InitData();
            // When a member is logged in, the criteria's LinkManName is replaced with that
            // member's CnName before querying; otherwise this runs exactly like SearchOrder.
            if (Session["OnLineMember"] != null)
            {
                qModel.LinkManName = ((BELTETRA.Model.Member.MemberModel)(Session["OnLineMember"])).CnName;
            }

            HotOrderQModel _qModel = new HotOrderQModel();
            _qModel.OrdersDetailModelList = _service.QueryHotOrders(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            if (Request.IsAjaxRequest())
                return PartialView("HotOrderList", _qModel);
            else
                return View("SearchHotOrder", _qModel);
        }

        /// <summary>
        /// 添加内部备注
        /// </summary>
        /// <param name="qmodel">备注内容</param>
        /// <returns></returns>
        public ActionResult AddInteriorRemark(VtOrdersDetailModel qmodel)
        {
            // Only the remark text and order code are copied into the new remark. The list
            // returned by AddInteriorRemarks is what gets rendered, for both Ajax and regular
            // requests.
            VtInteriorRemarkModel model = new VtInteriorRemarkModel();
            model.OperateContent = qmodel.OperateContent;
            model.OrdersCode = qmodel.OrdersCode;
            VtOrdersDetailModel _qModel = new VtOrdersDetailModel();
            _qModel.interRemarkList = _service.AddInteriorRemarks(model);
            if (Request.IsAjaxRequest())
                return PartialView("InteriorRemarkList", _qModel);
            else
                return View("InteriorRemarkList", _qModel);
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="OrdersCode"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public ActionResult OrderDetail(string OrdersCode)
        {
            try
            {
                // A null code renders the detail view with no model. Any exception while loading
                // also falls back to the model-less view, and the exception is discarded without
                // logging.
                if (OrdersCode != null)
                {
                    VtOrdersDetailModel _qModel = _service.GetOrderDetail(OrdersCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    return View("HotOrderDetail", _qModel);
                }
                else
                {
                    return View("HotOrderDetail");
                }
            }
            catch (Exception)
            {
                return View("HotOrderDetail");
            }
        }





        /// <summary>
        /// 初始化数据字典下拉列表
        /// </summary>
        private void InitData()
        {
            // Builds four dropdown lists from Dictionary.xml: OrderState, PayState, PayType and
            // OperateState. Each is stored in ViewData under the same name as its dictionary
            // section. Each list starts with a placeholder whose value is "-1", followed by the
            // dictionary entries in the order the XML returns them.
            string configPath = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(configPath);

            IList<SysDictionary> list = xml.GetDictionaryList("OrderState");
            List<System.Web.Mvc.SelectListItem> orderStateList = new List<System.Web.Mvc.SelectListItem>();
            var item = new System.Web.Mvc.SelectListItem();
            item.Value = "-1";
            item.Text = "-请选择-";
            orderStateList.Add(item);

            // The item variable is reused, but a new SelectListItem is created for every entry, so
            // no two list entries share an instance.
            foreach (SysDictionary dic in list)
            {
                item = new System.Web.Mvc.SelectListItem() { Value = dic.Key, Text = dic.Value };
                orderStateList.Add(item);
            }
            ViewData["OrderState"] = orderStateList;



            IList<SysDictionary> listPayState = xml.GetDictionaryList("PayState");
            List<System.Web.Mvc.SelectListItem> PayStateList = new List<System.Web.Mvc.SelectListItem>();
            item = new System.Web.Mvc.SelectListItem();
            item.Value = "-1";
            item.Text = "-请选择-";
            PayStateList.Add(item);

            foreach (SysDictionary dic in listPayState)
            {
                item = new System.Web.Mvc.SelectListItem() { Value = dic.Key, Text = dic.Value };
                PayStateList.Add(item);
            }
            ViewData["PayState"] = PayStateList;





            IList<SysDictionary> listPayType = xml.GetDictionaryList("PayType");
            List<System.Web.Mvc.SelectListItem> PayTypeList = new List<System.Web.Mvc.SelectListItem>();
            item = new System.Web.Mvc.SelectListItem();
            item.Value = "-1";
            item.Text = "-请选择-";
            PayTypeList.Add(item);

            foreach (SysDictionary dic in listPayType)
            {
                item = new System.Web.Mvc.SelectListItem() { Value = dic.Key, Text = dic.Value };
                PayTypeList.Add(item);
            }
            ViewData["PayType"] = PayTypeList;



            IList<SysDictionary> listOperateState = xml.GetDictionaryList("OperateState");
            List<System.Web.Mvc.SelectListItem> OperateStateList = new List<System.Web.Mvc.SelectListItem>();
            item = new System.Web.Mvc.SelectListItem();
            item.Value = "-1";
            item.Text = "-请选择-";
            OperateStateList.Add(item);

            foreach (SysDictionary dic in listOperateState)
            {
                item = new System.Web.Mvc.SelectListItem() { Value = dic.Key, Text = dic.Value };
                OperateStateList.Add(item);
            }

            ViewData["OperateState"] = OperateStateList;
        }
    }
}
