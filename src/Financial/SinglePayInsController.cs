/*
 * Lists pay-in records and addition-money (proceeds/refund) records, changes the status of codes
 * the user selected, and exports both kinds of list as Excel spreadsheets. Each action resolves
 * the server path of Dictionary.xml and passes it to the service queries. The status actions share
 * one flow: split a '$'-separated code string that ends with a separator, call the update
 * services, query again and render the refreshed list. AJAX requests get a partial view and other
 * requests a full page. Exceptions are logged and replaced with the Error view.
 */
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;

namespace Vacation.Controllers.Financial
{
    /// <summary>
    /// 单团收款确认
    /// </summary>
    public class SinglePayInsController : BaseController
    {
        /// <summary>
        /// Virtual folder prefix for every view name these actions return, so each one is addressed
        /// by its full path.
        /// </summary>
        private const string CurrentPageUrl = "/Views/Financial/SinglePayIns/";
        /// <summary>
        /// Created once per controller instance in the constructor and shared by all actions for
        /// queries and the status updates they perform directly.
        /// </summary>
        private SinglePayInsManageService _service = null;
        public SinglePayInsController()
        {
            _service = new SinglePayInsManageService();
        }
       
        /// <summary>
        /// These values match the Value strings in the IsReceiveList built by InitData: 0 is 待审核, 2
        /// is 已审核未到账 and 1 is 已到账. SearchSinglePayIn passes 0 and DetailCommon compares against 2.
        /// </summary>
        private int payInState0 = 0;
        private int payInState2 = 2;
        private int payInState1 = 1;
        private int payInState9 = 9;

        /// <summary>
        /// Instance field that each action overwrites with the mapped Dictionary.xml path before it
        /// calls the service. The two export methods declare a local of the same name instead.
        /// </summary>
        private string xmlPath = "";
        /// <summary>
        /// 按单团查询
        /// </summary>
        public ActionResult SearchSinglePayIn(BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel)
        {
            // Fills the ViewData lists the view's filter controls need. Only this action and
            // SearchAdditionMoney do this.
            InitData();
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            try
            {
                // The caller's filter model goes to QueryPayIn, but a new model carries the
                // results to the view, so the caller's filter values are not passed back to the
                // view.
                PayInQModel payInQModel = new PayInQModel()
                {
                    QueryList = _service.QueryPayIn(qModel, xmlPath, payInState0)
                };

                // The same query serves both a first page load and an AJAX refresh; only the
                // template differs (Query.ascx fragment or the SinglePayIndex.aspx page).
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "Query.ascx", payInQModel);
                else
                    return View(CurrentPageUrl + "SinglePayIndex.aspx", payInQModel);
            }
            catch (Exception ex)
            {
                // The error is logged and the user sees the generic Error view. No partial result
                // is returned, even for AJAX calls.
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 加款审核列表
        /// </summary>
        public ActionResult SearchAdditionMoney(BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel)
        {
            // Needed here as well because the addition-money page uses the same filter lists,
            // including IsReceiveList.
            InitData();
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            try
            {
                PayInQModel payInQModel = new PayInQModel()
                {
                    ProceedsRefundModelList = _service.ConvertQueryOrderByProceedsRefund(qModel, xmlPath)
                };
                // IsReceive is copied from the filter onto the new result model so the view can
                // tell which receive state is being listed.
                payInQModel.IsReceive = qModel.IsReceive;
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AdditionMoneyList.ascx", payInQModel);
                else
                    return View(CurrentPageUrl + "AdditionMoney.aspx", payInQModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 确认收款
        /// </summary>
        public ActionResult SureCollection(string YesOrdersPayInCodes, string PayInCode)
        {
            // PayInCode names the group whose detail list is shown again after the update;
            // YesOrdersPayInCodes carries the rows the user ticked.
            PayInQModel payInQModel = new PayInQModel() { PayInCode = PayInCode };
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            string[] arrPayInCodes = null;
            try
            {
                // A value of length 0 or 1 (for example a lone "$") skips the update, and the
                // current list is simply shown again. A null value throws here, which leads to the
                // Error view.
                if (YesOrdersPayInCodes.Length > 1)
                {
                    // Removes the trailing separator the client appends after each code. Example:
                    // "A1$B2$" becomes "A1$B2" and then splits into ["A1","B2"]; "A1$" becomes
                    // "A1" and takes the single-element branch.
                    YesOrdersPayInCodes = YesOrdersPayInCodes.Substring(0, YesOrdersPayInCodes.Length - 1);
                    if (YesOrdersPayInCodes.IndexOf('$') != -1)
                    {
                        arrPayInCodes = YesOrdersPayInCodes.Split('$');
                    }
                    else
                    {
                        arrPayInCodes = new string[] { YesOrdersPayInCodes };
                    }
                    // The records for the selected codes are loaded into the model because
                    // UpdateSureCollection reads them from the model, not from the code array.
                    payInQModel.VtOrdersPayInList = _service.GetOrderPayInListsByCode(arrPayInCodes);
                    _service.UpdateSureCollection(payInQModel);
                }
                // Replaces the selected-record list in the model with the full list for PayInCode.
                // It must run after the update so the view shows the new state.
                payInQModel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(payInQModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "DetailMoneyConfirmingList.ascx", payInQModel);
                else
                    return View(CurrentPageUrl + "DetailMoneyConfirming.aspx", payInQModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 收款审核-系统审核中-通过
        /// </summary>
        public ActionResult AduitYes(string YesOrdersPayInCodes, string PayInCode)
        {
            // Same input format as SureCollection: PayInCode selects the list to redisplay, and
            // the '$'-terminated string lists the rows to approve.
            PayInQModel payInQModel = new PayInQModel() { PayInCode = PayInCode };
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            string[] arrPayInCodes = null;
            try
            {
                // As in SureCollection, an input of length 0 or 1 skips the update and only
                // refreshes the audit list.
                if (YesOrdersPayInCodes.Length > 1)
                {
                    YesOrdersPayInCodes = YesOrdersPayInCodes.Substring(0, YesOrdersPayInCodes.Length - 1);
                    if (YesOrdersPayInCodes.IndexOf('$') != -1)
                    {
                        arrPayInCodes = YesOrdersPayInCodes.Split('$');
                    }
                    else
                    {
                        arrPayInCodes = new string[] { YesOrdersPayInCodes };
                    }
                    // Approval only calls UpdateIsReceive on the proceeds/refund records for these
                    // codes; the pay-in rows themselves are not removed.
                    var proceedsRefundService = new BELTETRA.Biz.Vacation.FinancialManager.VTProceedsRefundService();
                    proceedsRefundService.UpdateIsReceive(arrPayInCodes);
                }
                // The view is refilled from the audit query, not from
                // GetOrdersPayInListByPayInCode, although the same DetailMoneyConfirming templates
                // as in SureCollection are used.
                payInQModel.VtOrdersPayInList = _service.GetOrdersPayInListAudit(payInQModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "DetailMoneyConfirmingList.ascx", payInQModel);
                else
                    return View(CurrentPageUrl + "DetailMoneyConfirming.aspx", payInQModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 收款审核-系统审核中-不通过
        /// </summary>
        public ActionResult AduitNo(string YesOrdersPayInCodes, string PayInCode)
        {
            // Rejection works on the same '$'-terminated code list as AduitYes, but it changes
            // three services instead of one.
            PayInQModel payInQModel = new PayInQModel() { PayInCode = PayInCode };
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            string[] arrPayInCodes = null;
            try
            {
                if (YesOrdersPayInCodes.Length > 1)
                {
                    YesOrdersPayInCodes = YesOrdersPayInCodes.Substring(0, YesOrdersPayInCodes.Length - 1);
                    if (YesOrdersPayInCodes.IndexOf('$') != -1)
                    {
                        arrPayInCodes = YesOrdersPayInCodes.Split('$');
                    }
                    else
                    {
                        arrPayInCodes = new string[] { YesOrdersPayInCodes };
                    }
                    // The three calls run in sequence without a shared transaction visible here.
                    // If one throws, the earlier ones have already run and the user gets the Error
                    // view.
                    var proceedsRefundService = new BELTETRA.Biz.Vacation.FinancialManager.VTProceedsRefundService();
                    proceedsRefundService.UpdateIsPay(arrPayInCodes);
                    var ordersPayInService = new BELTETRA.Biz.Vacation.FinancialManager.VTOrdersPayInService();
                    // Removes the order pay-in rows for the rejected codes before the group total
                    // is touched.
                    ordersPayInService.DeleteForOrdersPayinCode(arrPayInCodes);
                    var payInService = new BELTETRA.Biz.Vacation.FinancialManager.VTPayInService();
                    // Runs after the deletion, so whatever UpdatePayInSum does for PayInCode sees
                    // the rejected rows already gone.
                    payInService.UpdatePayInSum(PayInCode);
                }
                // Refreshes the audit list so the rejected rows no longer appear in the returned
                // view.
                payInQModel.VtOrdersPayInList = _service.GetOrdersPayInListAudit(payInQModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "DetailMoneyConfirmingList.ascx", payInQModel);
                else
                    return View(CurrentPageUrl + "DetailMoneyConfirming.aspx", payInQModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 查看单团详情
        /// </summary>
        public ActionResult DetailCommon(string PayInCode, int payInState)
        {
            // Default view; it is replaced only when payInState equals payInState2.
            string viewName = "DetailQuery.aspx";
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            PayInQModel payInQModel = new PayInQModel() { PayInCode = PayInCode };
            try
            {
                // Both the full list and the audit list are loaded whichever view is chosen, so
                // either template can use both.
                payInQModel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(payInQModel, xmlPath);
                payInQModel.VtOrdersPayInAuditList = _service.GetOrdersPayInListAudit(payInQModel, xmlPath);
                // Example: payInState 2 opens DetailMoneyConfirming.aspx; 0, 1 or any other value
                // opens DetailQuery.aspx.
                if (payInState == payInState2)
                {
                    viewName = "DetailMoneyConfirming.aspx";
                }
                else
                {
                    viewName = "DetailQuery.aspx";
                }
                return View(CurrentPageUrl + viewName, payInQModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 加款审核-审核-通过(未审核->已审核未到账)
        /// </summary>
        public ActionResult SureAdditionMoney(string YesProceedsRefundCodes, BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel)
        {
            // Moves the selected addition-money records on one step through the review states.
            // Unlike the pay-in actions, the refreshed list goes back in the caller's own filter
            // model.
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            string[] arrProceedsRefundCodes = null;
            try
            {
                // Same trailing-'$' rule as the other actions: "R1$R2$" gives ["R1","R2"], and an
                // input of one character or less skips the update.
                if (YesProceedsRefundCodes.Length > 1)
                {
                    YesProceedsRefundCodes = YesProceedsRefundCodes.Substring(0, YesProceedsRefundCodes.Length - 1);
                    if (YesProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        arrProceedsRefundCodes = YesProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        arrProceedsRefundCodes = new string[] { YesProceedsRefundCodes };
                    }
                    // The update goes through the shared _service, while the two sibling actions
                    // create VTProceedsRefundService for their updates.
                    _service.UpdateAdditionMoney(arrProceedsRefundCodes);
                }
                // Re-runs the caller's filter after the update, so records whose state no longer
                // matches the filter drop out of the list.
                qModel.ProceedsRefundModelList = _service.ConvertQueryOrderByProceedsRefund(qModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AdditionMoneyList.ascx", qModel);
                else
                    return View(CurrentPageUrl + "AdditionMoneyList.ascx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 加款审核-通过(已审核->到账)
        /// </summary>
        public ActionResult SureAdditionMoneyYes(string YesProceedsRefundCodes, BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel)
        {
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            string[] arrProceedsRefundCodes = null;
            try
            {
                if (YesProceedsRefundCodes.Length > 1)
                {
                    YesProceedsRefundCodes = YesProceedsRefundCodes.Substring(0, YesProceedsRefundCodes.Length - 1);
                    if (YesProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        arrProceedsRefundCodes = YesProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        arrProceedsRefundCodes = new string[] { YesProceedsRefundCodes };
                    }

                    // Marks the selected records as received, by proceeds/refund code rather than
                    // pay-in code.
                    var proceedsRefundService = new BELTETRA.Biz.Vacation.FinancialManager.VTProceedsRefundService();
                    proceedsRefundService.UpdateIsReceiveForProceedsRefundCode(arrProceedsRefundCodes);
                }
                // Refills the list with the same filter so the view reflects the new received
                // state.
                qModel.ProceedsRefundModelList = _service.ConvertQueryOrderByProceedsRefund(qModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AdditionMoneyList.ascx", qModel);
                else
                    return View(CurrentPageUrl + "AdditionMoneyList.ascx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 加款审核-不通过
        /// </summary>
        public ActionResult SureAdditionMoneyNo(string YesProceedsRefundCodes, BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel)
        {
            xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            string[] arrProceedsRefundCodes = null;
            try
            {
                if (YesProceedsRefundCodes.Length > 1)
                {
                    YesProceedsRefundCodes = YesProceedsRefundCodes.Substring(0, YesProceedsRefundCodes.Length - 1);
                    if (YesProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        arrProceedsRefundCodes = YesProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        arrProceedsRefundCodes = new string[] { YesProceedsRefundCodes };
                    }
                    // Rejection first updates the proceeds/refund state for the codes, then
                    // deletes the linked order pay-in rows.
                    var proceedsRefundService = new BELTETRA.Biz.Vacation.FinancialManager.VTProceedsRefundService();
                    proceedsRefundService.UpdateIsPayForProceedsCode(arrProceedsRefundCodes);
                    var ordersPayInService = new BELTETRA.Biz.Vacation.FinancialManager.VTOrdersPayInService();
                    // Both calls receive the same code array. If the first throws, the deletion
                    // does not run.
                    ordersPayInService.DeleteForProceedsRefundCode(arrProceedsRefundCodes);  //删除中间记录:收入总金额
                }
                // The refreshed list again uses the caller's filter, as in SureAdditionMoney.
                qModel.ProceedsRefundModelList = _service.ConvertQueryOrderByProceedsRefund(qModel, xmlPath);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AdditionMoneyList.ascx", qModel);
                else
                    return View(CurrentPageUrl + "AdditionMoneyList.ascx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 导出单团
        /// </summary>
        /// <param name="qModel"></param>
        public void ExportPayInExcel(PayInQModel qModel)
        {
            // A local variable shadows the xmlPath field. This export writes straight to the
            // response and returns no ActionResult.
            string xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            PayInQModel lst = _service.ExcelListByPayInCode(qModel, xmlPath);

            // The time stamp goes down to milliseconds, so each export gets its own file name, for
            // example jiaodan20240101120000123.xls in this format.
            string excelName = "jiaodan" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
            ExExcel(lst.VtOrdersPayInList, excelName);
        }

        /// <summary>
        /// Excel导出
        /// </summary>
        /// <param name="objList">代转发数据list对象</param>
        public void ExExcel(List<VtOrdersPayInModel> objList, string fileName)
        {
            // Rows are built as SpreadsheetML Row/Cell markup and later placed into the template
            // at ${TableCollection}.
            string strbrow = "";
            try
            {
                int index = 1;
                // index numbers the rows from 1 in the first column. After the loop it equals the
                // row count plus one, which the countIndex calculation below relies on.
                foreach (VtOrdersPayInModel rpo in objList)
                {
                    strbrow += "<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\">";
                    strbrow += "<Cell ss:StyleID=\"s63\"><Data ss:Type=\"String\">" + index + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"String\">" + rpo.OrdersCode + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"String\">" + rpo.TeamNum + "</Data></Cell>";
                    // When MemberName is the empty string the distributor name is shown; free-text
                    // fields such as this, TradeNo and Remark are XML-escaped so characters like
                    // '<' or '&' do not break the markup.
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.MemberName == "" ? rpo.DistributorName : rpo.MemberName) + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"String\">" + rpo.TypeName + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.TradeNo) + "</Data></Cell>";
                    // The three amounts are written as Number cells so the spreadsheet can total
                    // them; their text comes from the values' default string conversion.
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"Number\">" + rpo.ReceiveRefundSum + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"Number\">" + rpo.jiakuan + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s64\"><Data ss:Type=\"Number\">" + rpo.AddSum + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s65\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.Remark) + "</Data></Cell>";
                    strbrow += "</Row>";
                    index++;
                }

                // Reads the whole template from disk for each export and replaces the placeholder
                // tokens in it.
                StringBuilder strb = new StringBuilder();
                strb.Append(System.IO.File.ReadAllText(this.Server.MapPath("~/XMLDocument/SinglePayTemplate.xml")));
                // Each Replace changes every occurrence of the token, so the template may use a
                // placeholder more than once.
                strb.Replace("${TableCollection}", strbrow);
                strb.Replace("${TopPayDate}", DateTime.Now.ToString("yyyy-MM-dd"));
                // Sum over nullable values skips nulls and gives 0 for an empty list, so .Value
                // always has a value here. The total is passed to ToRound with 2 before being
                // written.
                strb.Replace("${TopSumReceivable}", objList.Sum(a => a.ReceiveRefundSum).Value.ToRound(2).ToString()); //应收款
                strb.Replace("${TopJiaKuan}", objList.Sum(a => a.jiakuan).Value.ToRound(2).ToString()); //加款项
                strb.Replace("${TopSum}", objList.Sum(a => a.AddSum).Value.ToRound(2).ToString()); //收入總金額
                // Example: three rows leave index at 4, so countIndex is 4 + 4 + 2 = 10, and that
                // number replaces ${countIndex} in the template.
                int countIndex = index + 4 + 2;
                strb.Replace("${countIndex}", countIndex.ToString());
                ResponseExcel(fileName, strb);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
            }
        }

        /// <summary>
        /// Static so both export paths can use it. It writes through HttpContext.Current rather
        /// than the controller's Response, so a current HTTP request is required.
        /// </summary>
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            // Clearing first drops anything already buffered, so the response body is only the
            // spreadsheet markup.
            context.Response.Clear();
            context.Response.Buffer = true;
            context.Response.Charset = "UTF-8";
            // The attachment disposition makes the browser download the body under fileName
            // instead of showing it.
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            context.Response.ContentType = "application/ms-excel";
            context.Response.Write(strb.ToString());
            // Ending the response stops further processing of the request after the markup is
            // sent, so nothing is written after it.
            context.Response.End();
        }

        #region 加款项
        /// <summary>
        /// 导出加款项
        /// </summary>
        /// <param name="qModel"></param>
        public void NewExportPayInExcel(PayInQModel qModel)
        {
            // Local xmlPath as in ExportPayInExcel. The service returns proceeds/refund models
            // instead of a PayInQModel.
            string xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            List<VtProceedsRefundModel> lst = _service.NewExcelListByPayInCode(qModel, xmlPath);

            // The time stamp is only to the hour, so two exports in the same hour get the same
            // file name.
            string excelName = "AdditionMoney" + string.Format("{0:yyyyMMddHH}", DateTime.Now) + ".xls";
            NewExExcel(lst, excelName);
        }

        /// <summary>
        /// Excel导出
        /// </summary>
        /// <param name="objList">代转发数据list对象</param>
        public void NewExExcel(List<VtProceedsRefundModel> objList, string fileName)
        {
            // Same row-building approach as ExExcel but with style IDs s70 to s72 and an extra
            // salesperson column, which makes 11 cells per row.
            string strbrow = "";
            try
            {
                int index = 1;
                foreach (VtProceedsRefundModel rpo in objList)
                {
                    strbrow += "<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\">";
                    strbrow += "<Cell ss:StyleID=\"s70\"><Data ss:Type=\"String\">" + index + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + rpo.OrdersCode + "</Data></Cell>";
                    // Team number and names come from the nested VtOrdersModel, so each record
                    // needs that object loaded; a null one throws and the catch below only logs
                    // it.
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + rpo.VtOrdersModel.TeamNum + "</Data></Cell>";
                    // Unlike ExExcel, the distributor name wins here whenever it is not null, and
                    // the member name is used only when it is null.
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.VtOrdersModel.DistributorName != null ? rpo.VtOrdersModel.DistributorName : rpo.VtOrdersModel.MemberName) + "</Data></Cell>";
                    // An empty string is written when TypeValue is null; otherwise its Value text
                    // is used.
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + (rpo.TypeValue != null ? rpo.TypeValue.Value : "") + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.TradeNo) + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.SellersManName) + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"Number\">" + rpo.ReceiveRefundSum + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"Number\">" + rpo.jiakuan + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"Number\">" + rpo.AddSum + "</Data></Cell>";
                    strbrow += "<Cell ss:StyleID=\"s72\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(rpo.Remark) + "</Data></Cell>";
                    strbrow += "</Row>";
                    index++;
                }

                StringBuilder strb = new StringBuilder();
                // A different template from the single-group export. It receives only the rows,
                // the date and countIndex, and no totals are substituted.
                strb.Append(System.IO.File.ReadAllText(this.Server.MapPath("~/XMLDocument/AdditionMoneyTemplate.xml")));
                strb.Replace("${TableCollection}", strbrow);
                strb.Replace("${TopPayDate}", DateTime.Now.ToString("yyyy-MM-dd"));
                // Example: five rows leave index at 6, giving countIndex 10. This export adds 4,
                // while ExExcel adds 6.
                int countIndex = index + 4;
                strb.Replace("${countIndex}", countIndex.ToString());
                ResponseExcel(fileName, strb);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
            }
        }
        #endregion

        /// <summary>
        /// Builds the lookup lists the filter views bind to. Three of them come from Dictionary by
        /// key and one is built here by hand.
        /// </summary>
        void InitData()
        {
            base.ViewData["ChannelType"] = Dictionary.FindDictionary("SingleChannel");
            base.ViewData["TypeList"] = Dictionary.FindDictionary("FinanceInOutMode");
            //产品来源
            base.ViewData["OrderSource"] = Dictionary.FindDictionary("OrderSource");
            //是否到账
            List<SelectListItem> st = new List<SelectListItem>() { 
                new SelectListItem(){ Text="待审核",Value="0",Selected=true},
                new SelectListItem(){ Text="已审核未到账",Value="2"},
               new SelectListItem(){ Text="已到账",Value="1"}
            };
            // The Value strings "0", "2" and "1" match the payInState constants, and 待审核 ("0") is
            // preselected as the default filter.
            base.ViewData["IsReceiveList"] = st;
        }
    }
}
