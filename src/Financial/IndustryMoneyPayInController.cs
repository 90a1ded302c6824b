/*
 * Handles pay-in records: it lists them, gathers orders into a pending pay-in, saves it, deletes
 * rows from it, shows details and exports rows as a spreadsheet download. The pending pay-in's
 * code is kept in Session["IMPayInCode"]. AddOrdersPayIn creates that code through the service on
 * first use, SearchOrdersPayIn and later AddOrdersPayIn calls reuse it, and SaveOrdersPayIn clears
 * it once rows are saved. DeleteOrdersPayIn removes one row and then re-enters AddOrdersPayIn to
 * redraw the pending list. All data work goes to IndustryMoneyManageService. Every action logs
 * exceptions and shows the Error view, except ExportPayInExcel, which has no handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using Vacation.Controllers;
using System.Text;
using System.Reflection;

namespace Vacation.Controllers.Financial
{
    public class IndustryMoneyPayInController : BaseController
    {
        #region Variable
        /// <summary>
        /// 首先函数名称+index+当前页面(整站统一如列表页等Index)
        /// </summary>
        private const string CurrentPageUrl = @"/Views/Financial/IndustryMoneyPayIn/";
        /// <summary>
        /// Set in the constructor, so every action can call the service without a null check.
        /// </summary>
        private IndustryMoneyManageService _service = null;
        #endregion


        #region Constructors
        public IndustryMoneyPayInController()
        {
            _service = new IndustryMoneyManageService();
        }
        #endregion


        #region 收款单
        /// <summary>
        /// 查询收款单信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            // Fills ViewData["PayInStateType"] before the query, so both the full page and the
            // partial list can render the status options.
            InitData();           
            try
            {
                // The criteria go to the service, but a fresh model holding only the results is
                // returned, so the filter values are not echoed back to the view; the dictionary
                // file is passed as a physical path.
                PayInQModel model = new PayInQModel() { PayInList = _service.QueryPayIn(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")) };

                // Ajax requests get only the list partial; a normal request gets the whole page.
                if (Request.IsAjaxRequest()) return PartialView(CurrentPageUrl + "PayInList.ascx", model);
                return View(CurrentPageUrl + "PayIn.aspx", model);


            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                // Binds the query to the pending pay-in, if AddOrdersPayIn has started one, so the
                // second list shows the orders already attached to it.
                if (Session["IMPayInCode"] != null)
                {
                    qModel.PayInCode = Session["IMPayInCode"].ToString();
                }

                // Two lists are loaded: candidate orders from the proceeds/refund records, and the
                // order rows already on the pay-in.
                qModel.ProceedsRefundModelList = _service.QueryOrderByProceedsRefund(qModel);

                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qModel);

                if (Request.IsAjaxRequest()) return PartialView(CurrentPageUrl + "OrdersPayInList.ascx", qModel);
                return View(CurrentPageUrl + "OrdersPayIn.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="ProceedsRefundCodes"></param>
        /// <returns></returns>
        public ActionResult AddOrdersPayIn(string ProceedsRefundCodes)
        {
            PayInQModel qModel = new PayInQModel();
            string[] ProceedsRefundCode = null;
            try
            {
                // A string of length 0 or 1 skips adding; DeleteOrdersPayIn relies on this and
                // passes "1" only to redraw the list.
                if (ProceedsRefundCodes.Length > 1)
                {
                    // Drops the final character, the trailing separator: "A$B$" becomes "A$B" and
                    // splits into A and B, while "A$" becomes the single code A.
                    ProceedsRefundCodes = ProceedsRefundCodes.Substring(0, ProceedsRefundCodes.Length - 1);
                    if (ProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        ProceedsRefundCode = ProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        ProceedsRefundCode = new string[] { ProceedsRefundCodes };
                    }
                    qModel.ProceedsList = _service.GetOrderByProceedsRefundCode(ProceedsRefundCode);
                    // With a pending pay-in, the orders are appended to it. Otherwise the service
                    // is called with an empty code and returns a new one, which is stored in the
                    // session for later calls.
                    if (Session["IMPayInCode"] != null)
                    {
                        qModel.PayInCode = Session["IMPayInCode"].ToString();
                        _service.AddOrdersPayIn(qModel.ProceedsList, qModel.PayInCode);
                    }
                    else
                    {
                        string PayInCode = _service.AddOrdersPayIn(qModel.ProceedsList, "");
                        qModel.PayInCode = PayInCode;
                        Session["IMPayInCode"] = PayInCode;
                    }
                }

                // Reread after the branch above, so the list below also covers the path where
                // nothing was added.
                if (Session["IMPayInCode"] != null)
                {
                    qModel.PayInCode = Session["IMPayInCode"].ToString();
                }
                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qModel);

                if (Request.IsAjaxRequest()) return PartialView(CurrentPageUrl + "AddOrdersPayInList.ascx", qModel);
                // Non-ajax requests also get the partial control, rendered through View.
                return View(CurrentPageUrl + "AddOrdersPayInList.ascx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 保存收款单
        /// </summary>
        public ActionResult SaveOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                // An empty row list leaves the pending pay-in and its session code in place; only
                // a save clears the session, so the next AddOrdersPayIn starts a new pay-in.
                if (qModel.VtOrdersPayInModelList.Count > 0)
                {
                    _service.UpdateOrdersPayIn(qModel);
                    Session["IMPayInCode"] = null;
                }
                // Redirects with an empty query model, so the list page opens unfiltered.
                return RedirectToAction("SearchPayIn", new PayInQModel());
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 删除每行记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult DeleteOrdersPayIn(long id)
        {
            try
            {
                _service.DeleteOrdersPayInByid(id);

                // Passes a one-character string, so AddOrdersPayIn skips its add branch and just
                // re-lists the rows of the pending pay-in.
                return RedirectToAction("AddOrdersPayIn", new { ProceedsRefundCodes = "1" });
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 收到详情
        /// </summary>
        /// <param name="PayInCode"></param>
        /// <returns></returns>
        public ActionResult DetailPayIn(string PayInCode)
        {
            PayInQModel qModel = new PayInQModel() { PayInCode = PayInCode };
            try
            {
                // Loads saved rows by the given pay-in code alone, independent of the session's
                // pending code.
                qModel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(qModel);
                return View(CurrentPageUrl + "DetailPayIn.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }


        /// <summary>
        /// Writes the file straight into the response and returns nothing; exceptions are not
        /// caught here.
        /// </summary>
        public void ExportPayInExcel(PayInQModel qModel)
        {
            // Keys are property names of the row type and values are the header texts; ExExcel
            // writes the columns in the order it enumerates these keys.
            System.Collections.Generic.Dictionary<string, string> columnInfo = new System.Collections.Generic.Dictionary<string, string>();

            columnInfo.Add("OrdersCode", "编号");
            columnInfo.Add("DistributorName", "客户姓名");
            columnInfo.Add("TeamNum", "团号");
            columnInfo.Add("LeaveDate", "出行日期");
            columnInfo.Add("ProductName", "旅游线路");
            columnInfo.Add("Headcount", "总人数");
            columnInfo.Add("TotalAccounts", "总应收金额");
            columnInfo.Add("ReceiveRefundSum", "本次缴款金额");
            columnInfo.Add("ChargerName", "签单员");
            columnInfo.Add("Remark", "备注");

            PayInQModel model = _service.ExcelListByPayInCode(qModel);

            // The timestamp runs to milliseconds, so repeated exports get different file names.
            string fileName = "tongyekuan" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";


            // The total is rounded to two places for the footer line only; row values are written
            // as stored.
            ExExcel(model.VtOrdersPayInList, fileName, columnInfo,Rmb.ToRound(model.Total,2));
        }

        #region 导出execel
        /// <summary>
        /// 导出Execel
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objList"></param>
        /// <param name="FileName"></param>
        /// <param name="columnInfo"></param>
        public void ExExcel<T>(List<T> objList, String FileName, Dictionary<string, string> columnInfo,decimal total)
        {
            // With no columns or no rows, nothing is written and the response stays empty.
            if (columnInfo.Count == 0)
                return;

            if (objList.Count == 0)
                return;

            StringBuilder sbExcel = new StringBuilder(objList.Count * columnInfo.Count);
            // Properties are looked up on the first row's runtime type, so every row is read
            // through that type's properties.
            Type type = objList[0].GetType();
            List<PropertyInfo> columnList = new List<PropertyInfo>();
            //1. 列名
            PropertyInfo property;

            foreach (String colId in columnInfo.Keys)
            {
                // A key with no matching public property is skipped together with its header,
                // which keeps headers and values aligned.
                property = type.GetProperty(colId);
                if (property != null)
                {
                    columnList.Add(property);
                    sbExcel.Append(columnInfo[colId]).Append("\t");
                }
            }

            if (columnList.Count == 0)
            {
                return;
            }

            sbExcel.Append("\n");

            //2. put datas
            foreach (T model in objList)
            {
                foreach (PropertyInfo pro in columnList)
                {
                    // Each value is appended in its string form; a null appends nothing but still
                    // gets its tab, so later cells stay in their columns.
                    sbExcel.Append(pro.GetValue(model, null)).Append("\t");
                }
                sbExcel.Append("\n");
            }

            // Eight leading tabs put the total text in the ninth column.
            sbExcel.Append("\t\t\t\t\t\t\t\t总计：" + total + "元\n");

            HttpResponse response = HttpContext.Current.Response;
            // The body is tab-separated text sent as an Excel download, encoded in GB2312 so it
            // can carry the Chinese headers and total text.
            response.ContentEncoding = Encoding.GetEncoding("gb2312");
            response.AppendHeader("Content-Disposition", "attachment;filename=" + FileName);
            response.ContentType = "application/ms-excel";
            response.Write(sbExcel);
            // Ends the response here, so nothing runs or renders after the export.
            response.End();
        }
        #endregion

        /// <summary>
        /// Used by SearchPayIn; puts the options from the ContributionsStatus dictionary into
        /// ViewData for the status selector.
        /// </summary>
        private void InitData()
        {
            ViewData["PayInStateType"] = Dictionary.FindDictionary("ContributionsStatus");//收款
        }

        #endregion
    }
}
