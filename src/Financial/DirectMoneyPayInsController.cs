/*
 * Builds and manages pay-in records for direct payments by attaching reconciliation entries of
 * orders to a pay-in code. The code of the pay-in being built lives in Session["DMPayInCode"]. The
 * first add asks the service to create a code and stores it there, later adds reuse it, and
 * SaveOrdersPayIn updates the records and clears the key. The list, detail and export actions pass
 * the service a dictionary XML path from Server.MapPath. The export fills an XML spreadsheet
 * template and writes it straight to the response, and every other action logs exceptions and
 * returns the Error view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELTETRA.Web.MVC.Controllers;
using System.Web.Mvc;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using System.Web;
using System.Data;
using BELTETRA.BIZ.Proxy;
using BELTETRA.Message;
namespace Vacation.Controllers.Financial
{
    public class DirectMoneyPayInsController : BaseController
    {
        private const string CurrentPageUrl = "/Views/Financial/DirectMoneyPayIns/";
        /// <summary>
        /// Created once per controller instance in the constructor; every action reads and writes
        /// data through this service.
        /// </summary>
        private BELTETRA.Biz.Vacation.DirectMoneysManageService _service = null;
        /// <summary>
        /// Shared by the add and search actions, which set it before use; SaveOrdersPayIn,
        /// DetailPayIn and ExportPayInExcel declare a local of the same name that hides it.
        /// </summary>
        string xmlPath = "";
        public DirectMoneyPayInsController()
        {
            _service = new DirectMoneysManageService();
        }
        #region 进账单管理
        //进账单列表
        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            // Runs before the query so the dictionary lists are in ViewData for both the full page
            // and the partial list.
            InitData();
            PayInQModel model;
            try
            {
                // The returned model carries only the query result, not the filter values posted
                // in qModel.
                model = new PayInQModel { PayInList = _service.QueryPayIn(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")) };
               
                // Ajax calls (paging, filtering) get just the list control; a normal request gets
                // the whole page.
                if (Request.IsAjaxRequest())
                    return PartialView("/Views/Financial/DirectMoneyPayIns/PayInList.ascx", model);
            }
            catch (Exception ex)
            {
                // Any failure is logged and the user sees the generic Error view instead of a
                // partial result.
                ex.WriteLog();
                return View("Error");
            }
            return View("/Views/Financial/DirectMoneyPayIns/PayIn.aspx", model);
        }

        //对账订单管理
        public ActionResult SearchOrdersPayIn(PayInQModel qModel)
        {
            InitData();
            try
            {
                xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
               // While a pay-in is being built in this session, its code replaces any posted one,
               // so both lists show the entries of that pay-in.
               if(Session["DMPayInCode"]!=null)
               {
                   qModel.PayInCode = Session["DMPayInCode"].ToString();
               }
               //对账单列表
                qModel.ProceedsRefundModelList = _service.GetOrderByProceedsRefundPageList(qModel, xmlPath);
                //订单进账列表
                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInPageList(qModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView("/Views/Financial/DirectMoneyPayIns/OrdersPayInList.ascx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
            return View("/Views/Financial/DirectMoneyPayIns/OrdersPayIn.aspx", qModel);
        }
        //添加订单
        [HttpPost]
        public ActionResult AddOrdersPayIn(string ProceedsRefundCodes, string PayInReamrks)
        {
            PayInQModel model = new PayInQModel();
            // Both arrays stay null when at most one character is posted; the service add is then
            // skipped and only the list is refreshed.
            string[]  codename = null;
            string[] PayInRemarkList = null;
            try
            {
                xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
                //0.是否存在进账单编码。存在，是最后添加的；不存在是第一次添加的
                if (ProceedsRefundCodes.Length > 1)
                {
                    // Each string is expected to end with a '$' delimiter, which is cut off here:
                    // "A$B$" becomes "A$B" and splits into ["A","B"]. PayInReamrks must be
                    // non-null and non-empty on this path, or Substring throws and the Error view
                    // is returned.
                    ProceedsRefundCodes = ProceedsRefundCodes.Substring(0, ProceedsRefundCodes.Length - 1);
                    PayInReamrks = PayInReamrks.Substring(0, PayInReamrks.Length - 1);

                    // Without a '$' the whole string is a single code; codes and remarks go to the
                    // service as two arrays in posted order.
                    if (ProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        codename = ProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        codename = new[] { ProceedsRefundCodes, };
                    }
                    if (PayInReamrks.IndexOf('$') != -1)
                    {
                        PayInRemarkList = PayInReamrks.Split('$');
                    }
                    else
                    {
                        PayInRemarkList = new[] { PayInReamrks, };
                    }
                    //更具订单查询对账信息
                    model.ProceedsList = _service.GetOrderByProceedsRefundCode(codename, PayInRemarkList);

                    // An open pay-in gets the new entries appended to it. Otherwise the service
                    // receives "" and returns a new code, which is saved in the session so that
                    // later adds, list refreshes and SaveOrdersPayIn all use it.
                    if (Session["DMPayInCode"] != null)
                    {
                        model.PayInCode = Session["DMPayInCode"].ToString();
                        _service.AddOrdersPayIn(model.ProceedsList, model.PayInCode);
                    }
                    else
                    {
                        string PayInCode = _service.AddOrdersPayIn(model.ProceedsList, "");
                        model.PayInCode = PayInCode;
                        Session["DMPayInCode"] = PayInCode;
                    }

                }
                //存在--根据进账单编码查询订单列表
                if (Session["DMPayInCode"] != null)
                {
                    // Read again so that a call with no codes posted still lists the current
                    // pay-in.
                    model.PayInCode = Session["DMPayInCode"].ToString();
                }

                model.VtOrdersPayInModelList = _service.GetOrdersPayInPageList(model, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView("/Views/Financial/DirectMoneyPayIns/AddOrdersPayInList.ascx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
            // Non-Ajax calls also return the list control itself rather than a full page.
            return View("/Views/Financial/DirectMoneyPayIns/AddOrdersPayInList.ascx", model);
        }
        // 新添加（历史数据添加）
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult NewAddOrdersPayIn(PayInQModel ordersPayInModel)
        {
            try
            {
               
                // Same flow as AddOrdersPayIn, but the entries are chosen by the service from the
                // fields of the posted model instead of from a '$'-delimited list.
                xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
                // When DistributorName equals "fenye", nothing is added and only the list for the
                // current pay-in is reloaded.
                if (ordersPayInModel.DistributorName != "fenye")
                {
                    ordersPayInModel.ProceedsList = _service.QueryOrderByProceedsRefundNew(ordersPayInModel);
                    if (Session["DMPayInCode"] != null)
                    {
                        // Reuse the open pay-in code, or create one and store it in the session,
                        // exactly as in AddOrdersPayIn.
                        ordersPayInModel.PayInCode = Session["DMPayInCode"].ToString();
                        _service.AddOrdersPayIn(ordersPayInModel.ProceedsList, ordersPayInModel.PayInCode);
                    }
                    else
                    {
                        string PayInCode = _service.AddOrdersPayIn(ordersPayInModel.ProceedsList, "");
                        ordersPayInModel.PayInCode = PayInCode;
                        Session["DMPayInCode"] = PayInCode;
                    }
                }
                //存在--根据进账单编码查询订单列表
                if (Session["DMPayInCode"] != null)
                {
                    ordersPayInModel.PayInCode = Session["DMPayInCode"].ToString();
                }
                ordersPayInModel.VtOrdersPayInModelList = _service.GetOrdersPayInPageList(ordersPayInModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView("/Views/Financial/DirectMoneyPayIns/AddOrdersPayInList.ascx", ordersPayInModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
            return View("/Views/Financial/DirectMoneyPayIns/AddOrdersPayInList.ascx", ordersPayInModel);
        }
        //保存进账单--更改状态
        [HttpPost]
        public ActionResult SaveOrdersPayIn(PayInQModel qModel)
        {
            try
            {

                // Local variable; hides the field of the same name.
                string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
                if (Session["DMPayInCode"] != null)
                {
                    // With an open pay-in, its entries are reloaded from the service and replace
                    // whatever list was posted.
                    qModel.PayInCode = Session["DMPayInCode"].ToString();
                    qModel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(qModel, xmlPath);
                }
                // Without a session code, the posted VtOrdersPayInList is used as is; if it is
                // null, Count throws and the Error view is shown.
                if (qModel.VtOrdersPayInList.Count > 0)
                {
                    _service.UpdateOrdersPayIn(qModel);
                    // Clearing the key closes this pay-in, so the next add starts a new code. An
                    // empty pay-in keeps its code open.
                    Session["DMPayInCode"] = null;

                }

            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }

            // Also reached when nothing was saved; the user always lands on the pay-in list.
            return RedirectToAction("SearchPayIn", new PayInQModel());
        }
        //删除单个订单
        [HttpPost]
        public ActionResult DeleteOrdersPayIn(long id)
        {
            try
            {
                // Removes one order entry by its id. The redirect then reloads SearchOrdersPayIn,
                // which reapplies the session code.
                _service.DeleteOrdersPayInByid(id);

            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
            return RedirectToAction("SearchOrdersPayIn");
        }
        //进账单详情
        public ActionResult DetailPayIn(string PayInCode)
        {
            // Here the code comes from the request, not the session, so any saved pay-in can be
            // shown without touching the one being built.
            PayInQModel qModel = new PayInQModel { PayInCode = PayInCode };
            try
            {
                string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
                qModel.state = -1;//查询所有
                qModel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(qModel, xmlPath);
                return View("/Views/Financial/DirectMoneyPayIns/DetailPayIn.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }
        //导出进账单
        public void ExportPayInExcel(PayInQModel qModel)
        {
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            // The service returns a model whose VtOrdersPayInList supplies the spreadsheet rows.
            PayInQModel query = _service.ExcelListByPayInCode(qModel, xmlPath);

            // The timestamp has millisecond precision (yyyyMMddHHmmssfff), so repeated exports get
            // distinct file names.
            string fileName = "zhikekuan" + string.Format("{0:yyyyMMddHHmmssfff}", System.DateTime.Now) + ".xls";

            // The workbook is written directly to the response; the action itself returns nothing.
            ExExcel(query.VtOrdersPayInList, fileName, qModel.PayInCode);
        }
        public void ExExcel(List<VtOrdersPayInModel> objList, string fileName,string strPayInCode)
        {
            // All row markup is built in this string and later placed in the template at
            // ${TableCollection}.
            string ROW_STR = "";
            try
            {
                //先append<Row>，再append</Row>
                int i = 1;
                // i numbers the rows from 1 in the first cell; after the loop it equals the row
                // count plus one.
                foreach (var item in objList)
                {
                    ROW_STR += "<Row ss:AutoFitHeight=\"0\" ss:Height=\"24\">";

                    ROW_STR += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + i + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s72\"><Data ss:Type=\"String\">" + item.OrdersCode + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + item.TeamNum + "</Data></Cell>";
                    // Free-text values pass through SecurityElement.Escape so that characters such
                    // as & and < stay valid XML. item.OrderDetailModel must be non-null.
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.OrderDetailModel.ProductName) + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + item.strOrderSourceName + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.SellersManName) + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.MemberName) + "</Data></Cell>";
                ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + item.TypeName + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.TradeNo) + "</Data></Cell>";
                    // Numeric cells use the value's default ToString; a null value gives an empty
                    // Data element.
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"Number\">" + item.ReceiveRefundSum + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"Number\">" + item.jiakuan + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"Number\">" + item.AddSum + "</Data></Cell>";
                    ROW_STR += "<Cell ss:StyleID=\"s74\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.Remark) + "</Data></Cell>";

                    ROW_STR += "</Row>";
                    i++;
                }

                StringBuilder sb = new StringBuilder();
                // The template is read from disk on every export; each ${...} placeholder is
                // replaced by literal text.
                sb.Append(System.IO.File.ReadAllText(Server.MapPath("~/XMLDocument/DirectTemplate.xml")));
                sb.Replace("${TableCollection}", ROW_STR);
                sb.Replace("${TopPayDate}", DateTime.Now.ToString("yyyy-MM-dd"));
                sb.Replace("${TopPayInCode}", strPayInCode);
                // Per payment type, AddSum is summed over rows whose TypeName equals the label
                // exactly and rounded to 2 places. Sum over nullable values returns 0 when no row
                // matches, so .Value gives 0 rather than throwing.
                sb.Replace("${TopCash}", Rmb.ToRound(objList.Where(a => a.TypeName == "现金").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopAdvance}", Rmb.ToRound(objList.Where(a => a.TypeName == "冲预付款").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopMonthlyBalance}", Rmb.ToRound(objList.Where(a => a.TypeName == "月结欠款账单").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopCheck}", Rmb.ToRound(objList.Where(a => a.TypeName == "支票").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopVoucher}", Rmb.ToRound(objList.Where(a => a.TypeName == "代金券").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopEnsure}", Rmb.ToRound(objList.Where(a => a.TypeName == "内部担保").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopBank}", Rmb.ToRound(objList.Where(a => a.TypeName == "银行转账").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopAlipay}", Rmb.ToRound(objList.Where(a => a.TypeName == "支付宝").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopCard}", Rmb.ToRound(objList.Where(a => a.TypeName == "信用卡").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopTenPay}", Rmb.ToRound(objList.Where(a => a.TypeName == "财付通").Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopTravelCard}", Rmb.ToRound(objList.Where(a => a.TypeName == "康辉旅游卡").Sum(a => a.AddSum).Value, 2).ToString());
                // Worked through: with 3 rows, i ends at 4 and j = 4 + 4 + 7 = 15.
                int j= i+4+7;
                sb.Replace("${countIndex}", j.ToString());
                // ${TopAddSum} and ${TopSum} both receive the same rounded total of AddSum over
                // all rows.
                sb.Replace("${TopAddSum}", Rmb.ToRound(objList.Sum(a => a.AddSum).Value, 2).ToString());
                sb.Replace("${TopSumReceivable}", Rmb.ToRound(objList.Sum(a => a.ReceiveRefundSum).Value, 2).ToString());
                sb.Replace("${TopJiaKuan}", Rmb.ToRound(objList.Sum(a => a.jiakuan).Value, 2).ToString());
                sb.Replace("${TopSum}", Rmb.ToRound(objList.Sum(a => a.AddSum).Value, 2).ToString());
                ResponseExcel(fileName, sb);
            }
            catch (Exception ex)
            {
                // On failure the error is only logged; because this method returns void, no Error
                // view is rendered.
                ex.WriteLog();
            }
        }
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            // Reads the current request through HttpContext.Current rather than the controller,
            // which lets the method be static.
            HttpContext curContext = System.Web.HttpContext.Current;
            // Drops any buffered output so that only the spreadsheet is sent.
            curContext.Response.Clear();
            curContext.Response.Buffer = true;
            curContext.Response.Charset = "UTF-8";
            // The attachment header makes the browser download the file under the generated name
            // instead of showing it.
            curContext.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            curContext.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");

            curContext.Response.ContentType = "application/ms-excel";
            curContext.Response.Write(strb.ToString());
            // Ends the request right after writing, so nothing else is appended to the file.
            curContext.Response.End();
        }
        #endregion
        #region 页面辅助方法
        /// <summary>
        /// Stores two lists from Dictionary.FindDictionary under the ViewData keys PayInStateType
        /// and TypeList. The search actions call it first so the pages they render can find them.
        /// </summary>
        private void InitData()
        {
            //进账单状态
            ViewData["PayInStateType"] = Dictionary.FindDictionary("ContributionsStatus");
            //进出账类型
            ViewData["TypeList"] = Dictionary.FindDictionary("FinanceInOutMode");
        }
        #endregion
    }

}
