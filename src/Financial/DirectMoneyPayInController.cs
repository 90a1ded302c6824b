/*
 * Runs the direct-payment pay-in (入账) workflow: searching existing pay-ins, building a new one
 * from selected receipt/refund records, saving it, viewing its detail and exporting it as a
 * spreadsheet. A pay-in under construction is identified by the session key "DMPayInCode".
 * AddOrdersPayIn creates that code on first use and reuses it afterwards. SearchOrdersPayIn and
 * DeleteOrdersPayIn work against the same code, and SaveOrdersPayIn clears it after updating. The
 * export builds tab-separated text from selected properties and writes it straight to the response
 * as an Excel download encoded in gb2312.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Web.Mvc;

using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Model.System;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core.Tools;
using System.Reflection;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Financial
{
    public class DirectMoneyPayInController :BaseController
    {
        /// <summary>
        /// Base path for the WebForms views and partials this controller renders explicitly.
        /// </summary>
        private const string CurrentPageUrl = "/Views/Financial/DirectMoneyPayIn/";
        DirectMoneyManageService _service = null;

        public DirectMoneyPayInController()
        {
            _service = new DirectMoneyManageService();
        }

        /// <summary>
        /// 查询入账列表
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            // Loads the pay-in status options before the query so both the full page and the Ajax
            // partial can read them.
            InitData();
            try
            {
                PayInQModel model = new PayInQModel
                {
                    PayInList = _service.QueryPayIn(qModel, this.Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };

                // Ajax requests get only the list partial, so search and paging can refresh the
                // list without reloading the page.
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "PayInList.ascx", model);
                return View(CurrentPageUrl + "PayIn.aspx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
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
                // When a pay-in is in progress in this session, the order search is limited to its
                // code.
                if (Session["DMPayInCode"] != null)
                {
                    qModel.PayInCode = Session["DMPayInCode"].ToString();
                }
                qModel.ProceedsRefundModelList = _service.QueryOrderByProceedsRefund(qModel);
                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qModel);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "OrdersPayInList.ascx", qModel);
                return View(CurrentPageUrl + "OrdersPayIn.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }

        /// <summary>
        /// 添加入账
        /// </summary>
        /// <param name="ProceedsRefundCodes"></param>
        /// <returns></returns>
        public ActionResult AddOrdersPayIn(string ProceedsRefundCodes)
        {
            PayInQModel qModel = new PayInQModel();
            string[] proceedsRefundCode = null;
            try
            {
                
                // The codes arrive as a '$'-joined string with a trailing delimiter, which is cut
                // off first. For example, "A$B$" becomes "A$B" and then ["A", "B"], and "A$"
                // becomes ["A"]. A value of length 1 or less skips adding and only re-lists the
                // current pay-in. A null value throws here and ends in the Error view.
                if (ProceedsRefundCodes.Length > 1)
                {
                    ProceedsRefundCodes = ProceedsRefundCodes.Substring(0, ProceedsRefundCodes.Length - 1);
                    if (ProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        proceedsRefundCode = ProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        proceedsRefundCode = new string[] { ProceedsRefundCodes };
                    }
                    qModel.ProceedsList = _service.GetOrderByProceedsRefundCode(proceedsRefundCode);
                    if (Session["DMPayInCode"] != null)
                    {
                        qModel.PayInCode = Session["DMPayInCode"].ToString();
                        // Appends the selected records to the pay-in already held in the session.
                        _service.AddOrdersPayIn(qModel.ProceedsList, qModel.PayInCode);
                    }
                    else
                    {
                        // Passing an empty code makes the service create a new pay-in. Its
                        // returned code is stored in the session so later calls add to the same
                        // pay-in.
                        string payInCode =_service.AddOrdersPayIn(qModel.ProceedsList,"");
                        qModel.PayInCode = payInCode;
                        Session["DMPayInCode"] = payInCode;
                    }
                }
                if (Session["DMPayInCode"] != null)
                {
                    qModel.PayInCode = Session["DMPayInCode"].ToString();
                }
                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qModel);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AddOrdersPayInList.ascx", qModel);
                // Both request kinds render the same partial list.
                return View(CurrentPageUrl + "AddOrdersPayInList.ascx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }

        /// <summary>
        /// 保存入账
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SaveOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                // Only a posted list with at least one row is saved. Only then is the session code
                // cleared, so an empty post keeps the pay-in in progress.
                if (qModel.VtOrdersPayInModelList.Count > 0)
                {
                    _service.UpdateOrdersPayIn(qModel);
                    // Clearing the code means the next AddOrdersPayIn starts a new pay-in.
                    Session["DMPayInCode"] = null;
                }

                return RedirectToAction("SearchPayIn", new PayInQModel());
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// 删除入账列表数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult DeleteOrdersPayIn(long id)
        {
            try
            {
                // After deleting one row, the redirect passes "1" as ProceedsRefundCodes. Its
                // length of 1 skips the add step, so the page simply re-lists the current pay-in.
                _service.DeleteOrdersPayInByid(id);

                return RedirectToAction("AddOrdersPayIn", new { ProceedsRefundCodes = "1" });
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }

        public ActionResult DetailPayIn(string PayInCode)
        {
            // Read-only view of one pay-in's rows. It does not touch the session code.
            PayInQModel qModel = new PayInQModel { PayInCode = PayInCode };
            try
            {
                qModel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(qModel);
                return View(CurrentPageUrl + "DetailPayIn.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }

        public void ExportPayInExcel(PayInQModel qModel)
        {
            // Maps property names on the exported rows to the Chinese column headers. A property
            // not found on the row type is dropped together with its header.
            Dictionary<string, string> columnInfo = new Dictionary<string, string>();
            columnInfo.Add("OrdersCode", "编号");
            columnInfo.Add("MemberName", "客户姓名");
            columnInfo.Add("TeamNum", "团号");
            columnInfo.Add("LeaveDate", "出行日期");
            columnInfo.Add("ProductName", "旅游线路");
            columnInfo.Add("Headcount", "总人数");
            columnInfo.Add("TotalAccounts", "总应收金额");
            columnInfo.Add("ReceiveRefundSum", "本次缴款金额");
            columnInfo.Add("ChargerName", "签单员");
            columnInfo.Add("Remark", "备注");

            var list = _service.ExcelListByPayInCode(qModel);
            // The file name carries a millisecond timestamp, for example
            // zhikekuan20240105134502123.xls.
            string fileName = "zhikekuan" + String.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
            // The grand total passes through Rmb.ToRound with 2 before it is written into the last
            // line.
            this.ExExcel(list.VtOrdersPayInList, fileName, columnInfo, BELTETRA.Core.Tools.Rmb.ToRound(list.Total, 2));
        }


        /// <summary>
        /// Writes nothing at all, and leaves the response untouched, when there are no columns, no
        /// rows or no matching properties.
        /// </summary>
        public void ExExcel<T>(List<T> objList, string FileName, Dictionary<string, string> columnInfo, decimal total)
        {
            if (columnInfo.Count == 0)
            {
                return;
            }
            if (objList.Count == 0)
            {
                return;
            }

            StringBuilder builder = new StringBuilder(objList.Count * columnInfo.Count);
            // Property lookup uses the runtime type of the first row for every row.
            Type type = objList[0].GetType();
            List<PropertyInfo> list = new List<PropertyInfo>();
            foreach (string str in columnInfo.Keys)
            {
                PropertyInfo property = type.GetProperty(str);
                if (property != null)
                {
                    list.Add(property);
                    // Header cells and data cells follow the same order of matched properties, so
                    // the columns line up.
                    builder.Append(columnInfo[str]).Append("\t");
                }
            }
            if (list.Count == 0)
            {
                return;
            }

            builder.Append("\n");
            foreach (T item in objList)
            {
                foreach (PropertyInfo info in list)
                {
                    // Each value is appended with its default string form, and a null appends
                    // nothing, leaving an empty cell.
                    builder.Append(info.GetValue(item, null)).Append("\t");
                }
                builder.Append("\n");
            }

            // Eight leading tabs put the total text in the ninth column.
            builder.Append("\t\t\t\t\t\t\t\t总计：" + total + "元\n");

            var response = System.Web.HttpContext.Current.Response;
            // The gb2312 encoding lets spreadsheet programs that expect it read the Chinese
            // headers. The ms-excel content type together with the attachment header makes the
            // browser download the text as an .xls file.
            response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
            response.AppendHeader("Content-Disposition", "attachment;filename=" + FileName);
            response.ContentType = "application/ms-excel";
            response.Write(builder);
            // Ending the response stops anything else from being appended to the download.
            response.End();
            
        }

        private void InitData()
        {
            // Shared by the search page and its Ajax list to show the ContributionsStatus options.
            ViewData["PayInStateType"] = Dictionary.FindDictionary("ContributionsStatus");
        }
    }
}
