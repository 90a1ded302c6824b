/*
 * Shows the receivables report and exports it as a spreadsheet download. SearchReceivablesReport
 * fills the finance-mode dropdown and runs the paged search. It then returns the list partial for
 * Ajax requests and the full page otherwise. ExportReceivablesDataToExcel runs the list search and
 * hands the rows to ExExcel. ExExcel builds XML spreadsheet rows as text, fills the placeholders
 * of a template file and streams the result to the browser through ResponseExcel.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Core.Tools;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Web.MVC.Controllers;
using System.IO;
using System.Security;

namespace Vacation.Controllers.Financial
{
    public class ReceivablesReportController : BaseController
    {
        /// <summary>
        /// One service instance per controller, shared by the search and export actions.
        /// </summary>
        VTProceedsRefundService _service = new VTProceedsRefundService();

        /// <summary>
        /// 应收款报表
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchReceivablesReport(PayInQModel formValues)
        {
            InitData();
            // In the object initializer the totals are read from formValues after the search call
            // runs. Any totals the search writes onto formValues are therefore the ones copied
            // into the new model.
            var model = new PayInQModel()
            {
                GetMoneyStartDate = formValues.GetMoneyStartDate,
                GetMoneyEndDate = formValues.GetMoneyEndDate,
                ReceivablesType = formValues.ReceivablesType,
                ReceivablesModelList = _service.SearchReceivablesPagedList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                SumTotalAddSum=formValues.SumTotalAddSum,
                SumTotalReceiveRefundSum=formValues.SumTotalReceiveRefundSum
            };
            // Ajax requests get only the list partial; other requests get the whole page.
            if (Request.IsAjaxRequest())
                return PartialView("/Views/Financial/ReceivablesReport/ReceivablesReportList.ascx", model);
            
            return View("/Views/Financial/ReceivablesReport/SearchReceivablesReport.aspx", model);
        }

        private void InitData()
        {
            #region 财务类型
            string dictionaryFileName = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(dictionaryFileName);

            List<SelectListItem> payOutTypeList = new List<SelectListItem>();
            SelectListItem payOutDefaultItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            IList<SysDictionary> payOutTypeListDic = tools.GetDictionaryList("FinanceInOutMode");
            // The prompt item is added before the dictionary entries so it is first in the
            // dropdown.
            payOutTypeList.Add(payOutDefaultItem);
            foreach (SysDictionary item in payOutTypeListDic)
            {
                SelectListItem i = new SelectListItem()
                {
                    Value = item.Key,
                    Text = item.Value
                };
                payOutTypeList.Add(i);
            }
            ViewData["ReceivablesTypeList"] = payOutTypeList;
            #endregion

        }




        /// <summary>
        /// 应收款报表导出
        /// </summary>
        /// <param name="qModel"></param>
        public void ExportReceivablesDataToExcel(PayInQModel qModel)
        {
            string dictionaryFileName = Server.MapPath("~/XMLDocument/Dictionary.xml");
            // Unlike the page, this uses SearchReceivablesList rather than the paged search.
            IList<VtProceedsRefundModel> list = _service.SearchReceivablesList(qModel, dictionaryFileName);
            // The timestamp runs to milliseconds, 17 digits, so exports made close together get
            // different names.
            string fileName = "ydzReport" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
            ExExcel(list, fileName);
        }
        public void ExExcel(IList<VtProceedsRefundModel> objList, string fileName)
        {
            string tableCollection = "";
            try
            {
                // indexRow is the 1-based row number written in the first column; after the loop
                // it is one more than the number of rows.
                int indexRow = 1;
                foreach (var item in objList)
                {
                    // Text fields go through XmlText before they are placed in the XML, while the
                    // number cells are appended as they are.
                    tableCollection += @"<Row ss:AutoFitHeight=""0"" ss:Height=""18.75"">";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s73""><Data ss:Type=""String"">"+indexRow+@"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.VtOrdersModel.OrdersCode) + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.VtOrdersModel.TeamNum) + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.VtOrdersModel.ProduceName) + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.VtOrdersModel.OrderSourceName.Value) + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.VtOrdersModel.SellersName) + @"</Data></Cell>";
                    // The customer column shows MemberName, or DistributorName when the member
                    // name is null or empty.
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.VtOrdersModel.MemberName.IsNullOrEmpty() ? item.VtOrdersModel.DistributorName : item.VtOrdersModel.MemberName) + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">"+XmlText(item.TypeValue.Value)+@"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""String"">" + XmlText(item.TradeNo) + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""Number"">" + item.ReceiveRefundSum + @"</Data></Cell>";
                    // The middle column is AddSum minus ReceiveRefundSum; for example, 500 and 300
                    // give 200. If either value is null the cell stays empty, as on the page.
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""Number"">" + (item.AddSum - item.ReceiveRefundSum)  + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s74""><Data ss:Type=""Number"">" + item.AddSum + @"</Data></Cell>";
                    tableCollection = tableCollection + @"<Cell ss:StyleID=""s75""><Data ss:Type=""String"">" + XmlText(item.Remark) + @"</Data></Cell>";
                    tableCollection += @"</Row>";
                    indexRow++;
                }
                StringBuilder strb = new StringBuilder();
                // The template is read from disk on each export, and its ${...} placeholders are
                // replaced in the buffer.
                strb.Append(System.IO.File.ReadAllText(Server.MapPath("~/XMLDocument/ReceivablesReportTemplate.xml")));

                strb.Replace("${TableCollection}", tableCollection);
                strb.Replace("${TopPayDate}", DateTime.Now.ToString("yyyy-MM-dd"));
                strb.Replace("${TopPayInCode}", "");
                // Enumerable.Sum skips null amounts and returns 0 for an empty list, so .Value
                // always has a value here. Each total is rounded to 2 places through Rmb.ToRound.
                strb.Replace("${TopSumReceivable}", Rmb.ToRound(objList.Sum(a => a.ReceiveRefundSum).Value,2).ToString());
                strb.Replace("${TopJiaKuan}",Rmb.ToRound(objList.Sum(a => a.AddSum - a.ReceiveRefundSum).Value,2).ToString());
                strb.Replace("${TopSum}", Rmb.ToRound(objList.Sum(a => a.AddSum).Value,2).ToString());
                // Example: 3 rows leave indexRow at 4, so ${countIndex} becomes 4 + 4 + 2 = 10.
                int countIndex = indexRow + 4 + 2;   
                strb.Replace("${countIndex}", countIndex.ToString());
                ResponseExcel(fileName, strb);
            }
            catch (Exception ex)
            {
                // A failure is logged and thrown again, so the caller gets the error instead of
                // an empty answer.
                ex.WriteLog();

                throw;
            }
        }

        private static string XmlText(object value)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into XML entities, so field text
            // cannot break the cell markup; null becomes an empty string.
            return value == null ? "" : SecurityElement.Escape(value.ToString());
        }

        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            HttpContext Context = System.Web.HttpContext.Current;
            // The response is cleared and buffered so only the spreadsheet text is sent, as a
            // UTF-8 attachment named fileName.
            Context.Response.Clear();
            Context.Response.Buffer = true;
            Context.Response.Charset = "UTF-8";
            Context.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            Context.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            Context.Response.ContentType = "application/ms-excel";
            Context.Response.Write(strb.ToString());
            // Response.End stops the request by raising ThreadAbortException. The catch in ExExcel
            // catches, logs and rethrows it.
            Context.Response.End();
        }
    }
}
