/*
 * Drives the single-order pay-in workflow. Pay-in slips are queried by state through
 * SinglePayInManageService and shown in four lists, for states 0, 2, 1 and 9, each mapped to a
 * view in the SinglePayIn folder. AddOrdersPayIn and SureCollection take '$'-joined order pay-in
 * codes ending in one extra character, apply the yes/no or collection updates, then reload the
 * slip's orders for the detail view. DetailCommon picks a detail page by state, and
 * ExportPayInExcel writes a slip's orders as a tab-separated sheet with a total line straight to
 * the response. Exceptions in the actions are logged and turned into the Error view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Financial
{
    public class SinglePayInController : BaseController
    {
        /// <summary>
        /// This prefix is joined with view file names in SearchCommon, DetailCommon and the partial
        /// views.
        /// </summary>
        private const string CurrentPageUrl = "/Views/Financial/SinglePayIn/";//当前页面所在文件夹

        SinglePayInManageService _service = null;

        /// <summary>
        /// State codes passed to QueryPayIn and compared with QueryPayInState; each code selects
        /// one list on PayInQModel and one view.
        /// </summary>
        private int payInState0 = 0;
        private int payInState2 = 2;
        private int payInState1 = 1;
        private int payInState9 = 9;
        public SinglePayInController()
        {
            _service = new SinglePayInManageService();
        }

        /// <summary>
        /// Set from the dictionary XML path before each query; it stays empty until
        /// SearchSinglePayIn or SearchCommon runs.
        /// </summary>
        private string xmlPath = "";

        /// <summary>
        /// 查询缴款信息，加载缴款界面
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchSinglePayIn(PayInQModel qModel)
        {
            // Channel options go into ViewData outside the try block, so a failure here is not
            // logged or turned into the Error view.
            InitData();
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            try
            {
                // Runs QueryPayIn four times with the same filters, once per state, so the index
                // page can show every tab at once.
                PayInQModel model = new BELTETRA.NewModels.QModel.Vacation.PayInQModel()
                {
                    SingleConfirmingList = _service.QueryPayIn(qModel, xmlPath, payInState0),
                    MoneyConfirmingList = _service.QueryPayIn(qModel, xmlPath, payInState2),
                    MoneyConfirmedList = _service.QueryPayIn(qModel, xmlPath, payInState1),
                    QueryList = _service.QueryPayIn(qModel, xmlPath, payInState9),
                };
                return View("/Views/Financial/SinglePayIn/SinglePayIndex.aspx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 查询明细（通用页面）
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchCommon(PayInQModel qModel)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            // result is the same object as qModel, so the posted filters and paging go back to the
            // view along with the filled list.
            PayInQModel result = qModel;
            string pageUrl = "SingleConfirmingList.ascx";
            string indexUrl = "SinglePayIndex.aspx";
            int queryPayInState = qModel.QueryPayInState;
            try
            {
                // A known state refreshes only its own list and partial view. Any other value
                // fills all four lists, and pageUrl keeps its SingleConfirmingList default for
                // Ajax calls.
                if (queryPayInState == payInState0)
                {
                    result.SingleConfirmingList = _service.QueryPayIn(qModel, xmlPath, queryPayInState);
                    pageUrl = "SingleConfirmingList.ascx";
                }
                else if (queryPayInState == payInState2)
                {
                    result.MoneyConfirmingList = _service.QueryPayIn(qModel, xmlPath, queryPayInState);
                    pageUrl = "MoneyConfirmingList.ascx";
                }
                else if (queryPayInState == payInState1)
                {
                    result.MoneyConfirmedList = _service.QueryPayIn(qModel, xmlPath, queryPayInState);
                    pageUrl = "MoneyConfirmedList.ascx";
                }
                else if (queryPayInState == payInState9)
                {
                    result.QueryList = _service.QueryPayIn(qModel, xmlPath, queryPayInState);
                    pageUrl = "Query.ascx";
                }
                else
                {
                    result.SingleConfirmingList = _service.QueryPayIn(qModel, xmlPath, payInState0);
                    result.MoneyConfirmingList = _service.QueryPayIn(qModel, xmlPath, payInState2);
                    result.MoneyConfirmedList = _service.QueryPayIn(qModel, xmlPath, payInState1);
                    result.QueryList = _service.QueryPayIn(qModel, xmlPath, payInState9);
                }
                if (Request.IsAjaxRequest()) return PartialView(CurrentPageUrl + pageUrl, result);
                return View(CurrentPageUrl + indexUrl, result);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 添加缴款单
        /// </summary>
        /// <param name="YesOrdersPayInCodes"></param>
        /// <param name="NoOrdersPayInCodes"></param>
        /// <param name="PayInCode"></param>
        /// <returns></returns>
        public ActionResult AddOrdersPayIn(string YesOrdersPayInCodes, string NoOrdersPayInCodes, string PayInCode)
        {
            PayInQModel model = new PayInQModel()
            {
                PayInCode = PayInCode,
            };
            string[] Yesresult = null;
            string[] NoResult = null;
            try
            {
                // Codes arrive '$'-separated with one trailing character, which Substring drops; a
                // length of 1 or less counts as no selection. For example, "A$B$" becomes "A$B"
                // and splits into [A, B], while "A$" becomes [A]. A null argument throws inside
                // the try and ends in the Error view.
                if (YesOrdersPayInCodes.Length > 1)
                {
                    YesOrdersPayInCodes = YesOrdersPayInCodes.Substring(0, YesOrdersPayInCodes.Length - 1);
                    if (YesOrdersPayInCodes.IndexOf('$') != -1)
                    {
                        Yesresult = YesOrdersPayInCodes.Split('$');
                    }
                    else
                    {
                        Yesresult = new string[] { YesOrdersPayInCodes };
                    }
                    // The selected codes are loaded into model.VtOrdersPayInList, which is how
                    // UpdateYesOrdersPayIn receives them. The same field is reused for the
                    // no-codes and finally replaced with the slip's full order list for the view.
                    model.VtOrdersPayInList = _service.GetOrderPayInListsByCode(Yesresult); _service.UpdateYesOrdersPayIn(model);
                }
                if (NoOrdersPayInCodes.Length > 1)
                {
                    NoOrdersPayInCodes = NoOrdersPayInCodes.Substring(0, NoOrdersPayInCodes.Length - 1);
                    if (NoOrdersPayInCodes.IndexOf('$') != -1)
                    {
                        NoResult = NoOrdersPayInCodes.Split('$');
                    }
                    else
                    {
                        NoResult = new string[] { NoOrdersPayInCodes };
                    }
                    model.VtOrdersPayInList = _service.GetOrderPayInListsByCode(NoResult); _service.UpdateNoOrdersPayIn(model);
                }
                // Reloading by PayInCode shows the slip after both updates, including orders that
                // were not in either selection.
                model.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(model);
                if (Request.IsAjaxRequest()) return PartialView("/Views/Financial/SinglePayIn/DetailSingleConfirmingList.ascx", model);
                return View("/Views/Financial/SinglePayIn/DetailSingleConfirming.aspx", model);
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
        /// <param name="YesOrdersPayInCodes"></param>
        /// <param name="PayInCode"></param>
        /// <returns></returns>
        public ActionResult SureCollection(string YesOrdersPayInCodes, string PayInCode)
        {
            PayInQModel model = new PayInQModel()
            {
                PayInCode = PayInCode,
            };
            string[] Yesresult = null;
            try
            {
                if (YesOrdersPayInCodes.Length > 1)
                {
                    // Uses the same trailing-character and '$' parsing as AddOrdersPayIn; an input
                    // of length 1 or less updates nothing and only reloads the slip.
                    YesOrdersPayInCodes = YesOrdersPayInCodes.Substring(0, YesOrdersPayInCodes.Length - 1);
                    if (YesOrdersPayInCodes.IndexOf('$') != -1)
                    {
                        Yesresult = YesOrdersPayInCodes.Split('$');
                    }
                    else
                    {
                        Yesresult = new string[] { YesOrdersPayInCodes };
                    }
                    model.VtOrdersPayInList = _service.GetOrderPayInListsByCode(Yesresult);
                    // UpdateSureCollection reads the selected orders from model.VtOrdersPayInList,
                    // so the list must be loaded before this call.
                    _service.UpdateSureCollection(model);
                }
                model.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(model);
                if (Request.IsAjaxRequest()) return PartialView("/Views/Financial/SinglePayIn/DetailMoneyConfirmingList.ascx", model);
                return View("/Views/Financial/SinglePayIn/DetailMoneyConfirming.aspx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 详情(通用页面)
        /// </summary>
        /// <param name="PayInCode"></param>
        /// <param name="payInState"></param>
        /// <returns></returns>
        public ActionResult DetailCommon(string PayInCode, int payInState)
        {
            string indexUrl = "DetailQuery.aspx";
            PayInQModel model = new PayInQModel()
            {
                PayInCode = PayInCode,
            };
            try
            {
                // Orders are loaded before the view is chosen. State 1 and any unknown value both
                // fall back to the plain query detail page.
                model.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(model);
                if (payInState == payInState2)
                {
                    indexUrl = "DetailMoneyConfirming.aspx";
                }
                else if (payInState == payInState0)
                {
                    indexUrl = "DetailSingleConfirming.aspx";
                }
                else if (payInState == payInState1)
                {
                    indexUrl = "DetailQuery.aspx";
                }
                else
                {
                    indexUrl = "DetailQuery.aspx";
                }
                return View(CurrentPageUrl + indexUrl, model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="qModel"></param>

        public void ExportPayInExcel(PayInQModel qModel)
        {
            // Keys must match property names on the exported item type, and the values become the
            // header text. ExExcel skips any key with no matching property.
            Dictionary<string, string> columnInfo = new Dictionary<string, string>();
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
            // A timestamp down to milliseconds keeps the names of repeated exports apart.
            string name = "jiaodan" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
            // The slip's total is rounded to 2 places before being written as the closing line.
            ExExcel(model.VtOrdersPayInList, name, columnInfo, Rmb.ToRound(model.Total, 2));
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objList"></param>
        /// <param name="FileName"></param>
        /// <param name="columnInfo"></param>
        /// <param name="total"></param>
        public void ExExcel<T>(List<T> objList, String FileName, Dictionary<string, string> columnInfo, decimal total)
        {
            // Writes nothing and returns normally when there are no columns, no rows, or no
            // matching properties. Otherwise it ends the response after writing.
            if (columnInfo.Count == 0)
            {
                //无指定列 不导出
                return;
            }
            else
            {
                if (objList.Count == 0)
                {
                    //无实体数据 不导出

                    return;
                }
                else
                {
                    System.Text.StringBuilder str = new System.Text.StringBuilder(objList.Count * columnInfo.Count);
                    //Type类是反射的基础，它呈现了与.NET Framework类型的关系。使用Type的成员得到有关类型声明中的类型信息，类的构造函数、方法、字段、属性和事件，以及模块和程序集
                    Type t = objList[0].GetType();
                    //定义一个获取属性信息的集合（PropertyInfo:获取类型的属性（特性）的相关信息，并提供对属性元数据的访问）
                    List<PropertyInfo> pList = new List<PropertyInfo>();
                    PropertyInfo cacheP;
                    foreach (string k in columnInfo.Keys)
                    {
                        cacheP = t.GetProperty(k);
                        if (cacheP != null)
                        {
                            //导出属性列表 包括属性对应名和属性名
                            pList.Add(cacheP);
                            str.Append(columnInfo[k]).Append("\t");
                        }
                    }
                    if (pList.Count == 0)
                    {
                        //实体无该属性名 不导出

                        return;
                    }
                    str.Append("\n");
                    foreach (T obj in objList)
                    {
                        foreach (PropertyInfo p in pList)
                        {
                            // Each value is appended using StringBuilder's default string
                            // conversion; a null value leaves an empty cell between tabs.
                            str.Append(p.GetValue(obj, null)).Append("\t");
                        }
                        str.Append("\n");
                    }
                    // Eight leading tabs place the total label in the ninth column, below the
                    // earlier columns of the sheet.
                    str.Append("\t\t\t\t\t\t\t\t总计：" + total + "元\n");
                    HttpResponse Response = System.Web.HttpContext.Current.Response;
                    // The text is sent GB2312-encoded. The ms-excel content type and the .xls
                    // attachment name make the browser hand the tab-separated text to a
                    // spreadsheet.
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + FileName);
                    Response.ContentType = "application/ms-excel";
                    Response.Write(str);
                    // Response.End raises ThreadAbortException to stop the request, so nothing
                    // later in the pipeline writes to the output.
                    Response.End();
                }
            }

        }


        /// <summary>
        /// Supplies the channel options that the index view reads from ViewData; only
        /// SearchSinglePayIn calls it.
        /// </summary>
        private void InitData()
        {
            ViewData["ChannelType"] = BELTETRA.Core.Dictionary.FindDictionary("SingleChannel");
        }
    }
}
