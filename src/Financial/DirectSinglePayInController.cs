/*
 * Runs the direct pay-in workflow: staff list pay-ins, pick proceeds/refund records, collect them
 * into one pay-in, save it, view its detail and export it as a tab-separated sheet. The code of
 * the pay-in being built is kept in Session["DSPayInCode"]. AddOrdersPayIn creates that code on
 * the first add and reuses it afterwards. SearchOrdersPayIn and DeleteOrdersPayIn read it back,
 * and SaveOrdersPayIn clears it, so within one session these calls must come in that order. Every
 * action except the export logs an exception and renders the Error view instead of letting it
 * escape; the export writes straight to the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using System.Data;

namespace Vacation.Controllers.Financial
{
    public class DirectSinglePayInController : BaseController
    {
        private const string CurrentPageUrl = "/Views/Financial/DirectSinglePayIn/";
        /// <summary>
        /// Created in the constructor, so each controller instance, one per request under the
        /// default MVC factory, has its own service.
        /// </summary>
        private DirectSingleManageService _service = null;

        public DirectSinglePayInController()
        {
            _service = new DirectSingleManageService();
        }

        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            // Fills the status dropdown source before the query, so both the full page and the
            // partial can use it.
            InitData();
            try
            {
                PayInQModel model = new PayInQModel
                {
                    PayInList = _service.QueryPayIn(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                // An Ajax call gets only the list partial, so the grid can be refreshed in place;
                // a normal request gets the whole page.
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "PayInList.ascx", model);
                return View(CurrentPageUrl + "PayIn.aspx", model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// 搜索价格单
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                // A pay-in being built in this session overrides any code sent by the client, so
                // the list shows that pending pay-in's rows.
                if (Session["DSPayInCode"] != null)
                {
                    qModel.PayInCode = Session["DSPayInCode"].ToString();
                }
                qModel.ProceedsRefundModelList = _service.QueryOrderByProceedsRefund(qModel);
                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qModel);

                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "OrdersPayInList.ascx", qModel);
                return View(CurrentPageUrl + "OrdersPayIn.aspx", qModel);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }

        public ActionResult AddOrdersPayIn(string ProceedsRefundCodes)
        {
            PayInQModel model = new PayInQModel();
            string[] codes = null;
            try
            {
                // The codes arrive '$'-separated, and the last character is cut off: "A$B$"
                // becomes "A$B" and then ["A","B"], while "A$" becomes ["A"]. A string of length 0
                // or 1 adds nothing and only reloads the list. A null string throws and ends in
                // the Error view.
                if (ProceedsRefundCodes.Length > 1)
                {
                    ProceedsRefundCodes = ProceedsRefundCodes.Substring(0, ProceedsRefundCodes.Length - 1);
                    codes = ProceedsRefundCodes.IndexOf('$') == -1 ? new[] { ProceedsRefundCodes } : ProceedsRefundCodes.Split('$');
                    model.ProceedsList = _service.GetOrderByProceedsRefundCode(codes);
                    // Later adds append to the session's pending pay-in. The first add passes an
                    // empty code, gets a new code back and stores it for the rest of the workflow.
                    if (Session["DSPayInCode"] != null)
                    {
                        model.PayInCode = Session["DSPayInCode"].ToString();
                        _service.AddOrdersPayIn(model.ProceedsList, model.PayInCode);
                    }
                    else
                    {
                        string code = _service.AddOrdersPayIn(model.ProceedsList, "");
                        model.PayInCode = code;
                        Session["DSPayInCode"] = code;
                    }
                    
                }
                // The code is read again so that the reload-only path, where nothing was added,
                // still shows the pending pay-in.
                if(Session["DSPayInCode"] != null)
                {
                    model.PayInCode = Session["DSPayInCode"].ToString();
                }
                model.VtOrdersPayInModelList = _service.GetOrdersPayInList(model);
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AddOrdersPayInList.ascx", model);
                // Both branches render the same .ascx list.
                return View(CurrentPageUrl + "AddOrdersPayInList.ascx", model);
                
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }

       
        public ActionResult SaveOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                // Only a non-empty list is saved and ends the pending pay-in; an empty list leaves
                // the session code in place. A null list throws and leads to the Error view.
                if (qModel.VtOrdersPayInModelList.Count > 0)
                {
                    _service.UpdateOrdersPayIn(qModel);
                    Session["DSPayInCode"] = null;
                }

                // Returns to the pay-in search with an empty filter.
                return RedirectToAction("SearchPayIn", new PayInQModel());
               
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }

        public ActionResult DeleteOrdersPayIn(long id)
        {
            try
            {
                _service.DeleteOrdersPayInByid(id);
                // Passes "1", whose length of 1 makes AddOrdersPayIn skip adding and only reload
                // the pending pay-in's rows after the delete.
                return RedirectToAction("AddOrdersPayIn", new { ProceedsRefundCodes = "1" });
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// 收款明细
        /// </summary>
        /// <param name="PayInCode"></param>
        /// <returns></returns>
        public ActionResult DetailPayIn(string PayInCode)
        {
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            PayInQModel model = new PayInQModel { PayInCode = PayInCode };
           
            try
            {
                model.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(model, xmlPath);
                return View(CurrentPageUrl + "DetailPayIn.aspx", model);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }

        public void ExportPayInExcel(PayInQModel qModel)
        {
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            // Keys are property names read by reflection in ExExcel, and values are the column
            // headers written to the sheet. A key with no matching property is dropped together
            // with its header.
            Dictionary<string, string> columnNames = new Dictionary<string, string>();
            //列名的导出设置
            columnNames.Add("ProceedsRefundCode", "编号");
            columnNames.Add("OrdersCode", "订单编号");
            columnNames.Add("TeamNum", "团号");
            columnNames.Add("MemberName", "客户名称");
            columnNames.Add("LeaveDate", "出行日期");
            columnNames.Add("ProductName", "旅游线路");
            columnNames.Add("Headcount", "总人数");
            columnNames.Add("TotalAccounts", "总应收金额");
            columnNames.Add("ReceiveRefundSum", "本次缴款金额");
            columnNames.Add("ChargerName", "签单员");
            columnNames.Add("Remark", "备注");
            PayInQModel model = _service.ExcelListByPayInCode(qModel, xmlPath);

          
            // The file name ends in a timestamp down to milliseconds, so repeated exports get
            // distinct names.
            string excelName = "zhikedan" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
            // The total is rounded by Rmb.ToRound to two places before it is printed in the footer
            // line.
            ExExcel(model.VtOrdersPayInList, excelName, columnNames, Rmb.ToRound(model.Total, 2));
        }

        public void ExExcel<T>(List<T> objList, string FileName, Dictionary<string, string> columnInfo, decimal total)
        {
            // With no columns or no rows, the action returns without writing anything to the
            // response.
            if (columnInfo.Count == 0)
            {
                return;
            }
            if (objList.Count == 0)
            {
                return;
            }
            //字符串缓冲，用StringBuilder拼接比直接字符串效率高
            StringBuilder strTemp = new StringBuilder(objList.Count * columnInfo.Count);
            // Properties are looked up on the runtime type of the first row, so all rows are
            // expected to share that type.
            Type type = objList[0].GetType();
            List<System.Reflection.PropertyInfo> pList = new List<System.Reflection.PropertyInfo>();
            strTemp.Append("缴款部门：");
            strTemp.Append("\t\t\t\t\t\t\t\t\t");
            strTemp.Append("缴款日期：" + string.Format("{0:yyyy-MM-dd}", DateTime.Now) + "\n");
            // Headers and the matching PropertyInfo list are built in the same pass, so each value
            // column lines up with its header.
            foreach (string col in columnInfo.Keys)
            {
                System.Reflection.PropertyInfo propertyInfo = type.GetProperty(col);
                if (propertyInfo != null)
                {
                    pList.Add(propertyInfo);
                    strTemp.Append(columnInfo[col]).Append("\t");
                }
            }
            if (pList.Count == 0)
            {
                return;
            }

            strTemp.Append("\n");
            foreach (T obj in objList)
            {
                foreach (System.Reflection.PropertyInfo pi in pList)
                {
                    // A null property value appends nothing, which leaves the cell empty but still
                    // writes the tab, so later columns stay aligned.
                    strTemp.Append(pi.GetValue(obj, null)).Append("\t");
                }
                strTemp.Append("\n");
            }

            // The footer is padded with eight tabs to push the total toward the right-hand
            // columns.
            strTemp.Append("\t\t\t\t\t\t\t\t总计：" + total + "元\n");
            HttpResponse resp = HttpContext.Current.Response;
            // The text is encoded as gb2312 so the Chinese headers survive. The attachment header
            // and the ms-excel content type make the browser download the text as an Excel file.
            resp.ContentEncoding = Encoding.GetEncoding("gb2312");
            resp.AppendHeader("Content-Disposition", "attachment;filename=" + FileName);
            resp.ContentType = "application/ms-excel";
            resp.Write(strTemp);
            // End flushes the output and stops the request here, so nothing else is appended to
            // the file.
            resp.End();
        }

        private void InitData()
        {
            // Supplies the contribution-status dictionary that the list views bind to.
            ViewData["PayInStateType"] = Dictionary.FindDictionary("ContributionsStatus");  //缴款状态
        }
    }
}
