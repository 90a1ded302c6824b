using System;
using System.Text;
using System.Web.Mvc;
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.BIZ.Proxy;
using BELTETRA.NewModels;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.QModel;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.Model;
using System.Reflection;
using System.Web;
using Vacation.Controllers;

namespace Vacation.Controllers.Financial
{
    public class PayInController : BaseController
    {
        /// <summary>
        /// Base folder for every view and partial this controller renders; each action appends a
        /// page or control file name to it.
        /// </summary>
        private const string CurrentPageUrl = "/Views/Financial/PayIn/";

        /// <summary>
        /// Created once per controller instance in the constructor and used by every action for
        /// queries and saves.
        /// </summary>
        PayInManageService _service;

        public PayInController()
        {
            _service = new PayInManageService();
        }

        /// <summary>
        /// 查询应收应退列表
        /// </summary>
        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            // Must run before either view renders so the page has the status list, and it runs
            // even when the query then fails.
            InitData();

            try
            {
                // A fresh model is returned, so the filter values in qModel go only to the service
                // and are not echoed back to the page.
                PayInQModel Model = new PayInQModel();

                // The service gets the physical path of the dictionary XML file, resolved against
                // the application root.
                Model.PayInList = _service.QueryPayIn(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));

                // Ajax calls receive only the list partial so the page can swap the table in
                // place, while normal requests get the full page.
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "PayInList.ascx", Model);

                return View(CurrentPageUrl + "PayIn.aspx", Model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 查询符合付款条件的订单列表
        /// </summary>
        public ActionResult SearchOrdersPayIn(PayInQModel qModel)
        {
            // Session["PayInCode"] holds the registration being built across requests:
            // AddOrdersPayIn creates it, this action and AddOrdersPayIn read it, and
            // SaveOrdersPayIn clears it.
            if (Session["PayInCode"] != null)
            {
                qModel.PayInCode = Session["PayInCode"].ToString();
            }

            try
            {
                qModel.ProceedsRefundModelList = _service.QueryOrderByProceedsRefund(qModel);

                qModel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qModel);

                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "OrdersPayInList.ascx", qModel);

                return View(CurrentPageUrl + "OrdersPayIn.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 添加订单到付款登记单
        /// </summary>
        /// <param name="ProceedsRefundCodes"></param>
        /// <returns></returns>
        public ActionResult AddOrdersPayIn(string ProceedsRefundCodes)
        {
            PayInQModel qmodel = new PayInQModel();

            string[] array = null;

            try
            {
                // The codes arrive as a '$'-separated string with a trailing '$', so the last
                // character is cut off, e.g. "P1$P2$" becomes "P1$P2" and then ["P1","P2"]. A
                // value of length 1, such as the "1" sent by DeleteOrdersPayIn, adds nothing and
                // only reloads the list.
                if (ProceedsRefundCodes.Length > 1)
                {
                    ProceedsRefundCodes = ProceedsRefundCodes.Substring(0, ProceedsRefundCodes.Length - 1);
                    if (ProceedsRefundCodes.IndexOf('$') == -1)
                    {
                        array = new string[] { ProceedsRefundCodes };
                    }
                    else
                    {
                        array = ProceedsRefundCodes.Split('$');
                    }

                    qmodel.ProceedsList = _service.GetOrderByProceedsRefundCode(array);

                    // An existing session code means the orders are appended to that registration.
                    // Otherwise the service is given "" and the code it returns is stored in
                    // session, so later calls add to the same registration.
                    if (Session["PayInCode"] != null)
                    {
                        qmodel.PayInCode = Session["PayInCode"].ToString();

                        _service.AddOrdersPayIn(qmodel.ProceedsList, qmodel.PayInCode);
                    }
                    else
                    {
                        string code = _service.AddOrdersPayIn(qmodel.ProceedsList, "");

                        qmodel.PayInCode = code;

                        Session["PayInCode"] = code;
                    }
                }
                // The session is read again after the branch so the list query below uses the code
                // whether it already existed or was just created.
                if (Session["PayInCode"] != null)
                {
                    qmodel.PayInCode = Session["PayInCode"].ToString();
                }

                qmodel.VtOrdersPayInModelList = _service.GetOrdersPayInList(qmodel);

                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "AddOrdersPayInList.ascx", qmodel);

                return View(CurrentPageUrl + "AddOrdersPayInList.ascx", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 保存付款登记
        /// </summary>
        public ActionResult SaveOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                // The update runs only when rows were posted. Clearing the session code afterwards
                // makes the next AddOrdersPayIn start a new registration rather than extend the
                // saved one.
                if (qModel.VtOrdersPayInModelList.Count > 0)
                {
                    _service.UpdateOrdersPayIn(qModel);

                    Session["PayInCode"] = null;
                }

                return RedirectToAction("SearchPayIn", new PayInQModel());

            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 删除收款单中的分项
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult DeleteOrdersPayIn(long id)
        {
            try
            {
                // After the item is removed, the redirect passes the one-character "1" so
                // AddOrdersPayIn skips adding orders and only re-renders the current session
                // registration.
                _service.DeleteOrdersPayInByid(id);

                return RedirectToAction("AddOrdersPayIn", new
                {
                    ProceedsRefundCodes = "1",
                });
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 付款单详情
        /// </summary>
        /// <returns></returns>
        public ActionResult DetailPayIn(string PayInCode)
        {
            PayInQModel qmodel = new PayInQModel();
            qmodel.PayInCode = PayInCode;

            try
            {
                qmodel.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(qmodel);

                return View(CurrentPageUrl + "DetailPayIn.aspx", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        #region 导出

        /// <summary>
        ///  导出付款登记单Excel
        /// </summary>
        /// <param name="qModel"></param>
        public void ExportPayInExcel(PayInQModel qModel)
        {
            Dictionary<string, string> columnInfo = new Dictionary<string, string>();
            //导出excel表头
            columnInfo.Add("OrdersCode", "编号");
            // Each key must match a property name on VtOrdersPayInModel. ExExcel drops keys with
            // no matching property, and the values become the header texts.
            columnInfo.Add("DistributorName", "客户姓名");
            columnInfo.Add("TeamNum", "团号");
            columnInfo.Add("LeaveDate", "出行日期");
            columnInfo.Add("ProductName", "旅游线路");
            columnInfo.Add("Headcount", "总人数");
            columnInfo.Add("TotalAccounts", "总应收金额");
            columnInfo.Add("ReceiveRefundSum", "本次缴款金额");
            columnInfo.Add("ChargerName", "签单员");
            columnInfo.Add("Remark", "备注");

            // The service returns both the rows and their Total, and the Total is rounded to 2
            // decimal places before it is passed on.
            PayInQModel payInQModel = _service.ExcelListByPayInCode(qModel);

            // A timestamp down to milliseconds keeps successive export file names distinct.
            string FileName = "tongyedan" + String.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";

            //调用excel导出方法
            ExExcel<VtOrdersPayInModel>(payInQModel.VtOrdersPayInList, FileName, columnInfo, Rmb.ToRound(payInQModel.Total, 2));
        }  

        /// <summary>
        /// 导出Excel(数据源为List<T>类型)
        /// </summary>
        /// <param name="objList">数据源</param>
        /// <param name="FileName">导出文件名</param>
        /// <param name="columnInfo">需要导出的列及其描述,该参数无默认值且不能为null</param>
        public void ExExcel<T>(List<T> objList, string FileName, Dictionary<string, string> columnInfo, decimal total)
        {
            // Empty columns or rows end the method before anything is written to the response.
            if (columnInfo.Count == 0)
                return;
            if (objList.Count == 0)
                return;

            StringBuilder strbui = new StringBuilder(objList.Count * columnInfo.Count);

            // Properties are looked up on the runtime type of the first row, so every row is read
            // through that type's PropertyInfo objects.
            Type type = objList[0].GetType();
            List<PropertyInfo> allProperty = new List<PropertyInfo>();
            
            //查询列名对应的属性
            PropertyInfo pi;
            foreach (string s in columnInfo.Keys)
            {
                pi = type.GetProperty(s);
                if (pi != null)
                {
                    allProperty.Add(pi);
                    //拼接表头
                    strbui.Append(columnInfo[s]).Append("\t");
                }
            }

            // With no matching property there is nothing to output, so the method returns before
            // writing.
            if (allProperty.Count == 0)
                return;
            strbui.Append("\n");

            //拼接数据
            foreach (T t in objList)
            {
                foreach (PropertyInfo info in allProperty)
                {
                    // Cells are tab-separated and rows end with "\n", which gives tab-delimited
                    // text rather than a real workbook. A null property value appends nothing and
                    // leaves an empty cell.
                    strbui.Append(info.GetValue(t, null)).Append("\t");

                }
                strbui.Append("\n");
            }

            //显示总计数据
            strbui.Append("\t\t\t\t\t\t\t\t\t" + "总计：" + total + "元\n");

            //输出Excel
            HttpResponse resp = HttpContext.Current.Response;
            // The text is sent in gb2312 so the Chinese headers and values display correctly when
            // the file is opened.
            resp.ContentEncoding = Encoding.GetEncoding("gb2312");
            // The attachment disposition makes the browser download the content under FileName
            // instead of showing it.
            resp.AppendHeader("Content-Disposition", "attachment;filename=" + FileName);
            resp.ContentType = "application/ms-excel";   //非常重要，不然显示乱码
            resp.Write(strbui);
            // End stops further processing, so nothing else is appended to the download after the
            // tab-separated text.
            resp.End();
        }
        #endregion

        /// <summary>
        /// Puts the contribution status dictionary into ViewData, where the PayIn views look up
        /// state names.
        /// </summary>
        private void InitData()
        {
            //出纳状态
            ViewData["PayInStateType"] = Dictionary.FindDictionary("ContributionsStatus");
        }
    }
}
