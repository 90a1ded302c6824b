/*
 * Handles industry pay-in records: searching them, building one up from proceeds/refund records,
 * saving or viewing it, and exporting it as an Excel XML sheet. The code of the pay-in being
 * assembled is kept in Session["IMPayInCode"] across requests. AddOrdersPayIn and
 * NewAddOrdersPayIn create that pay-in on the first add and append to it afterwards.
 * DeleteOrdersPayIn removes a line and sends the user back to the list. SaveOrdersPayIn finalizes
 * the draft and clears the session key, so the next add starts a new pay-in. All data access goes
 * through one IndustryMoneysManageService instance, and most queries also receive the mapped path
 * of Dictionary.xml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System.Text;
using System.IO;

namespace Vacation.Controllers.Financial
{
    /// <summary>
    /// MVC controller whose actions render views under CurrentPageUrl, or redirect between each
    /// other, while sharing the draft pay-in code through the session.
    /// </summary>
    public class IndustryMoneyPayInsController : BaseController
    {
        /// <summary>
        /// Folder prefix joined with a view file name to form the full view path for View and
        /// PartialView.
        /// </summary>
        private const string CurrentPageUrl = "/Views/Financial/IndustryMoneyPayIns/";

        /// <summary>
        /// Created once per controller instance in the constructor; every query and write in this
        /// controller goes through it.
        /// </summary>
        private IndustryMoneysManageService _service = null;
        /// <summary>
        /// Set by an action before each service call. SaveOrdersPayIn, DetailPayIn and
        /// ExportPayInExcel declare a local with the same name instead of using this field.
        /// </summary>
        private string xmlPath = "";

        public IndustryMoneyPayInsController()
        {
            this._service = new IndustryMoneysManageService();
        }

        /// <summary>
        /// 查询对象列表
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            // Fills ViewData with the dictionary lists the pay-in views read before any view is
            // returned.
            this.InitData();
            try
            {
                PayInQModel showModel = new PayInQModel();
                // The results go into a fresh model, so the incoming qModel only drives the query
                // and its filter values are not passed back to the view.
                showModel.PayInList = this._service.QueryPayIn(qModel, this.Server.MapPath("~/XMLDocument/Dictionary.xml"));

                // Ajax requests get only the list partial; a normal request gets the full page,
                // which receives the same model.
                if (this.Request.IsAjaxRequest())
                {
                    return PartialView(CurrentPageUrl + "PayInList.ascx", showModel);
                }

                return View(CurrentPageUrl + "PayIn.aspx", showModel);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// 开始绑定订单列表
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchOrdersPayIn(PayInQModel qModel)
        {
            this.InitData();
            try
            {
                xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");

                // The draft code in the session replaces any PayInCode the client sent, so the
                // page always shows the pay-in currently being built.
                if (Session["IMPayInCode"] != null)
                {
                    qModel.PayInCode = Session["IMPayInCode"].ToString();
                }

                // Loads two lists: proceeds/refund records to choose from, then the order lines
                // already attached to the pay-in.
                qModel.ProceedsRefundModelList = this._service.GetOrderByProceedsRefundPageList(qModel, xmlPath);
                qModel.VtOrdersPayInModelList = this._service.GetOrdersPayInPageList(qModel, xmlPath);

                if (this.Request.IsAjaxRequest())
                {
                    return PartialView(CurrentPageUrl + "OrdersPayInList.ascx", qModel);
                }

                return View(CurrentPageUrl + "OrdersPayIn.aspx", qModel);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }


        /// <summary>
        /// 添加订单收款单
        /// </summary>
        /// <param name="ProceedsRefundCodes"></param>
        /// <param name="PayInReamrks"></param>
        /// <returns></returns>
        public ActionResult AddOrdersPayIn(string ProceedsRefundCodes, string PayInReamrks)
        {
            PayInQModel newOrdersPayInModel = new PayInQModel();
            string[] orderproceed = null;
            string[] orderRemarkList = null;
            try
            {
                xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
               
                // Both inputs are '$'-separated lists that end with a trailing separator. For
                // example, "A$B$" with remarks "r1$r2$" loses its last character and splits into
                // ["A","B"] and ["r1","r2"]. A value of length 1, such as the "1" sent by
                // DeleteOrdersPayIn, skips adding entirely and only re-lists the draft.
                if (ProceedsRefundCodes.Length > 1)
                {
                    ProceedsRefundCodes = ProceedsRefundCodes.Substring(0, ProceedsRefundCodes.Length - 1);
                    PayInReamrks = PayInReamrks.Substring(0, PayInReamrks.Length - 1);
                    if (ProceedsRefundCodes.IndexOf('$') != -1)
                    {
                        orderproceed = ProceedsRefundCodes.Split('$');
                    }
                    else
                    {
                        orderproceed = new string[] { ProceedsRefundCodes };
                    }

                    if (PayInReamrks.IndexOf('$') != -1)
                    {
                        orderRemarkList = PayInReamrks.Split('$');
                    }
                    else
                    {
                        orderRemarkList = new string[] { PayInReamrks };
                    }

                    // Codes and remarks are passed as parallel arrays, so the remark at each
                    // position belongs to the code at the same position.
                    newOrdersPayInModel.ProceedsList = this._service.GetOrderByProceedsRefundCode(orderproceed, orderRemarkList);

                    // When a draft already exists, the selected records are appended to it under
                    // the existing code.
                    if (Session["IMPayInCode"] != null)
                    {
                        newOrdersPayInModel.PayInCode = Session["IMPayInCode"].ToString();
                        this._service.AddOrdersPayIn(newOrdersPayInModel.ProceedsList, newOrdersPayInModel.PayInCode);
                    }
                    else//第一次添加
                    {
                        
                        // An empty code makes the service create a new pay-in and return its code.
                        // Storing that code in the session makes later adds, deletes and the save
                        // target the same pay-in.
                        string payInCode = this._service.AddOrdersPayIn(newOrdersPayInModel.ProceedsList, "");
                        newOrdersPayInModel.PayInCode = payInCode;
                        Session["IMPayInCode"] = payInCode;
                    }
                }

                // Read again after the add branch, so the list below shows the draft even when
                // nothing was added in this request.
                if (Session["IMPayInCode"] != null)
                {
                    newOrdersPayInModel.PayInCode = Session["IMPayInCode"].ToString();
                }
                
                // Lists the order lines attached to the draft, or to no code at all when the
                // session holds none.
                newOrdersPayInModel.VtOrdersPayInModelList = this._service.GetOrdersPayInPageList(newOrdersPayInModel, xmlPath);
                if (this.Request.IsAjaxRequest())
                {
                    return PartialView(CurrentPageUrl + "AddOrdersPayInList.ascx", newOrdersPayInModel);
                }

                // Non-Ajax requests also render the list partial, only through View instead of
                // PartialView.
                return View(CurrentPageUrl + "AddOrdersPayInList.ascx", newOrdersPayInModel);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }


        /// <summary>
        /// 添加订单收款单
        /// </summary>
        /// <param name="ordersPayInModel"></param>
        /// <returns></returns>
        public ActionResult NewAddOrdersPayIn(PayInQModel ordersPayInModel)
        {

            try
            {
                xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
               
                // When DistributorName equals the literal "fenye", adding is skipped and the draft
                // is only listed again. Any other value adds the records that match the model's
                // criteria.
                if (ordersPayInModel.DistributorName != "fenye")
                {
                    // Unlike AddOrdersPayIn, the records are chosen by the query fields of the
                    // bound model rather than by an explicit list of codes.
                    ordersPayInModel.ProceedsList = this._service.QueryOrderByProceedsRefundNew(ordersPayInModel);

                    if (Session["IMPayInCode"] != null)
                    {
                        ordersPayInModel.PayInCode = Session["IMPayInCode"].ToString();
                        this._service.AddOrdersPayIn(ordersPayInModel.ProceedsList, ordersPayInModel.PayInCode);
                    }
                    else//第一次添加
                    {

                        string payInCode = this._service.AddOrdersPayIn(ordersPayInModel.ProceedsList, "");
                        ordersPayInModel.PayInCode = payInCode;
                        Session["IMPayInCode"] = payInCode;
                    }
                }

                if (Session["IMPayInCode"] != null)
                {
                    ordersPayInModel.PayInCode = Session["IMPayInCode"].ToString();
                }

                ordersPayInModel.VtOrdersPayInModelList = this._service.GetOrdersPayInPageList(ordersPayInModel, xmlPath);
                if (this.Request.IsAjaxRequest())
                {
                    return PartialView(CurrentPageUrl + "AddOrdersPayInList.ascx", ordersPayInModel);
                }

                return View(CurrentPageUrl + "AddOrdersPayInList.ascx", ordersPayInModel);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }

        /// <summary>
        /// 保存收款单
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SaveOrdersPayIn(PayInQModel qModel)
        {
            try
            {
                string xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");

                // The line list is reloaded from the service only when a draft code exists;
                // otherwise the list bound from the request is used as it stands.
                if (Session["IMPayInCode"] != null)
                {
                    qModel.PayInCode = Session["IMPayInCode"].ToString();
                    qModel.VtOrdersPayInList = this._service.GetOrdersPayInListByPayInCode(qModel, xmlPath);
                }
                // The save runs only when the pay-in has at least one line. Clearing the session
                // afterwards ends the draft, so the next add creates a new pay-in.
                if(qModel.VtOrdersPayInList.Count>0)
                {
                    this._service.UpdateOrdersPayIn(qModel);
                    Session["IMPayInCode"] = null;
                }

                // Goes back to the search page with an empty query model.
                return RedirectToAction("SearchPayIn", new PayInQModel());
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult DeleteOrdersPayIn(long id)
        {
            try
            {
                this._service.DeleteOrdersPayInByid(id);
                // Passing ProceedsRefundCodes = "1" gives a one-character string, which fails the
                // length > 1 check in AddOrdersPayIn, so that action only lists the draft again
                // without adding anything.
                return RedirectToAction("AddOrdersPayIn", new { ProceedsRefundCodes = "1" });
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }



        /// <summary>
        /// Shows the pay-in named by the request parameter rather than the session draft, so any
        /// saved pay-in can be opened.
        /// </summary>
        public ActionResult DetailPayIn(string PayInCode)
        {
            PayInQModel detailModel = new PayInQModel();
            string xmlPath;
            detailModel.PayInCode = PayInCode;
            try
            {
                xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
                // state is set to -1 on the query model before the lines are fetched by code.
                detailModel.state = -1;
                detailModel.VtOrdersPayInList = this._service.GetOrdersPayInListByPayInCode(detailModel, xmlPath);

                return View(CurrentPageUrl + "DetailPayIn.aspx", detailModel);
            }
            catch (Exception e)
            {
                e.WriteLog();
                return View("Error");
            }
        }

        /// <summary>
        /// 导出收款物流合计表格
        /// </summary>
        /// <param name="qModel">查询条件</param>
        public void ExportPayInExcel(PayInQModel qModel)
        {
            //获取xml文件路径

            string xmlPath = this.Server.MapPath("~/XMLDocument/Dictionary.xml");
            // The service returns a model whose VtOrdersPayInList supplies the export rows;
            // qModel.PayInCode is also written into the sheet header.
            var payIndetail = this._service.ExcelListByPayInCode(qModel, xmlPath);
            // The timestamp runs down to milliseconds (yyyyMMddHHmmssfff), so repeated exports get
            // different file names.
            var fileName = "tongyekuan" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
            
            ExExcel(payIndetail.VtOrdersPayInList, fileName,qModel.PayInCode);
        }

        /// <summary>
        /// Builds one SpreadsheetML Row per line, numbered from 1, then fills the template's
        /// placeholders and streams the result as the download. Any exception is only logged.
        /// </summary>
        public void ExExcel(List<VtOrdersPayInModel> objList,string fileName,string strPayInCode)
        
        {
            string data = "";
            try
            {
                int i = 1;
                foreach (VtOrdersPayInModel pay in objList)
                {

                    // Free-text fields (product, seller, distributor, trade number, remark) go
                    // through SecurityElement.Escape so characters such as < and & cannot break
                    // the XML. The other values are inserted unescaped.
                    data +=
                    "<Row ss:AutoFitHeight=\"0\" ss:Height=\"25.5\">" +
                    "<Cell ss:StyleID=\"s73\"><Data ss:Type=\"String\">" + i + "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s74\"><Data ss:Type=\"String\">" +
                    pay.OrdersCode + "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + pay.TeamNum +
                    "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s117\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(pay.OrderDetailModel.ProductName) +
                    "</Data></Cell>" +
                     "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + pay.strOrderSourceName +
                    "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(pay.SellersManName) +
                    "</Data></Cell>" +
                   "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(pay.DistributorName) +
                    "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + pay.TypeName +
                    "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(pay.TradeNo) +
                    "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"Number\">" +
                    pay.ReceiveRefundSum + "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"Number\">" +
                    pay.jiakuan + "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"Number\">" +
                    pay.AddSum + "</Data></Cell>" +
                    "<Cell ss:StyleID=\"s76\"><Data ss:Type=\"String\">" +
                    System.Security.SecurityElement.Escape(pay.Remark) + "</Data></Cell></Row>";
                    // After the loop, i equals the number of rows plus one, which the total-row
                    // index below depends on.
                    i += 1;
                }

                StringBuilder strb = new StringBuilder();
                // The template file contains ${...} placeholders; all the generated rows replace
                // ${TableCollection} as a single string.
                strb.Append(System.IO.File.ReadAllText(Server.MapPath("~/XMLDocument/IndustryTemplate.xml")));
                strb.Replace("${TableCollection}", data);
                //制表时间
                strb.Replace("${TopPayDate}", System.DateTime.Now.ToString("yyyy-MM-dd"));
                strb.Replace("${TopPayInCode}", strPayInCode);
                decimal subtotal = 0;
                //现金
                subtotal = objList.Where(a => a.TypeName == "现金").Sum(a => a.AddSum).Value;
                strb.Replace("${TopCash}", Rmb.ToRound(subtotal,2).ToString());
                //冲预付款
                subtotal = objList.Where(a => a.TypeName == "冲预付款").Sum(a => a.AddSum).Value;
                strb.Replace("${TopAdvance}", Rmb.ToRound(subtotal, 2).ToString());
                //月结欠款账单
                subtotal = objList.Where(a => a.TypeName == "月结欠款账单").Sum(a => a.AddSum).Value;
                strb.Replace("${TopMonthlyBalance}", Rmb.ToRound(subtotal, 2).ToString());
                //支票
                subtotal = objList.Where(a => a.TypeName == "支票").Sum(a => a.AddSum).Value;
                strb.Replace("${TopCheck}", Rmb.ToRound(subtotal, 2).ToString());
                //代金券
                subtotal = objList.Where(a => a.TypeName == "代金券").Sum(a => a.AddSum).Value;
                strb.Replace("${TopVoucher}", Rmb.ToRound(subtotal, 2).ToString());
                //内部担保
                subtotal = objList.Where(a => a.TypeName == "内部担保").Sum(a => a.AddSum).Value;
                strb.Replace("${TopEnsure}", Rmb.ToRound(subtotal, 2).ToString());
                //银行转账
                subtotal = objList.Where(a => a.TypeName == "银行转账").Sum(a => a.AddSum).Value;
                strb.Replace("${TopBank}", Rmb.ToRound(subtotal, 2).ToString());
                //支付宝
                subtotal = objList.Where(a => a.TypeName == "支付宝").Sum(a => a.AddSum).Value;
                strb.Replace("${TopAlipay}", Rmb.ToRound(subtotal, 2).ToString());
                //信用卡
                subtotal = objList.Where(a => a.TypeName == "信用卡").Sum(a => a.AddSum).Value;
                strb.Replace("${TopCard}", Rmb.ToRound(subtotal, 2).ToString());
                //财付通
                subtotal = objList.Where(a => a.TypeName == "财付通").Sum(a => a.AddSum).Value;
                strb.Replace("${TopTenPay}", Rmb.ToRound(subtotal, 2).ToString());
                //康辉旅游卡
                subtotal = objList.Where(a => a.TypeName == "康辉旅游卡").Sum(a => a.AddSum).Value;
                strb.Replace("${TopTravelCard}", Rmb.ToRound(subtotal, 2).ToString());
                //总计行号
                var count = i + 4 + 7;
                strb.Replace("${countIndex}", count.ToString());
                // ${TopAddSum} and ${TopSum} both receive the rounded total of AddSum over every
                // line.
                strb.Replace("${TopAddSum}", Rmb.ToRound(objList.Sum(a => a.AddSum).Value,2).ToString());
                //实收应收
                strb.Replace("${TopSumReceivable}", Rmb.ToRound(objList.Sum(a => a.ReceiveRefundSum).Value,2).ToString());
                //加款小计
                strb.Replace("${TopJiaKuan}", Rmb.ToRound(objList.Sum(a => a.jiakuan).Value,2).ToString());
                //合计
                strb.Replace("${TopSum}", Rmb.ToRound(objList.Sum(a => a.AddSum).Value,2).ToString());

                // Called only after every placeholder has been replaced, because it writes the
                // buffer as it stands and then ends the response.
                IndustryMoneyPayInsController.ResponseExcel(fileName, strb);
            }
            catch (Exception e)
            {
                e.WriteLog();
            }
        }

        /// <summary>
        /// Works through HttpContext.Current instead of the controller's Response, which lets it be
        /// static. Clear drops any output already buffered, the Content-Disposition header makes
        /// the browser save the text as an attachment under fileName, and End stops the request so
        /// nothing is appended after the sheet.
        /// </summary>
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            HttpContext curContext = System.Web.HttpContext.Current;
            curContext.Response.Clear();
            curContext.Response.Buffer = true;
            curContext.Response.Charset = "UTF-8";
            curContext.Response.AddHeader("Content-Disposition",
            "attachment;filename=" + fileName);
            curContext.Response.ContentEncoding =
            System.Text.Encoding.GetEncoding("UTF-8");
            curContext.Response.ContentType = "application/ms-excel";
            curContext.Response.Write(strb.ToString());
            curContext.Response.End();
        }

       /// <summary>
       /// Loads the "ContributionsStatus" and "FinanceInOutMode" dictionaries into ViewData under
       /// the keys the views read.
       /// </summary>
       private void InitData()
        {
            this.ViewData["PayInStateType"] = BELTETRA.Core.Dictionary.FindDictionary("ContributionsStatus");
            this.ViewData["TypeList"] = BELTETRA.Core.Dictionary.FindDictionary("FinanceInOutMode");
        }
    }
}
