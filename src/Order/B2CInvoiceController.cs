/*
 * Handles B2C invoice work: listing orders with their invoice details, finding how much each order
 * can still be invoiced, and saving amounts split across orders. GetMaxInvoiceMoney sets the
 * ceiling shared by the other methods: the order total or a larger B2C amount, minus insurance
 * sub-orders and refunds. Selected orders arrive as the comma list "ordercodes", and selected
 * existing details as "detailcodes". Each detail entry has the form "orderCode_detailCode". The
 * inherited members code, _SerMainOrder, _SerDetailService, Dictionary and InsertOrdersRecord
 * supply the current order and the data access.
 */
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Vacation.Controllers.Order
{
    /// <summary>
    /// Vacation/B2CInvoice
    /// </summary>
    public class B2CInvoiceController : B2CController
    {
        /// <summary>
        /// 发票事物
        /// </summary>
        private VtInvoiceDetailService InvoiceDetail = null;
        /// <summary>
        /// 订单
        /// </summary>
        private VTOrdersDetailService OrdersDetailService = null;

        /// <summary>
        /// Both services are created per controller instance and shared by all of its actions.
        /// </summary>
        public B2CInvoiceController()
        {
            //发票
            InvoiceDetail = new VtInvoiceDetailService();
            //订单表
            OrdersDetailService = new VTOrdersDetailService();
        }

        /// <summary>
        /// Puts dictionary lookups into ViewData for the filter dropdowns. The pay state list is
        /// read from the "PayStateBak" category.
        /// </summary>
        public void DictionaryBind()
        {
            ViewData["OrderStateType"] = Dictionary.FindDictionary("OrderState");
            ViewData["IsOpenBill"] = Dictionary.FindDictionary("IsOpenBill");
            ViewData["PayState"] = Dictionary.FindDictionary("PayStateBak");
        }

        /// <summary>
        /// Shows the invoice editor for the inherited current order code. FPMoney carries the
        /// remaining ceiling from GetMaxInvoiceMoney.
        /// </summary>
        public ActionResult InitInvoice()
        {
            decimal sumMoney = GetMaxInvoiceMoney(code);
            ViewData["FPMoney"] = sumMoney;
            InvoiceQModel invoiceQModel = new InvoiceQModel();
            invoiceQModel.OrderCode = code;
            invoiceQModel.InvoiceList = GetInvoinceModel();
            return View("/Views/Order/Subpage/InvoiceManage.aspx", invoiceQModel);
        }

        /// <summary>
        /// 发票Index
        /// </summary>
        /// <returns></returns>
        public ActionResult InvoiceIndex()
        {
            DictionaryBind();

            InvoiceQModel invoiceQModel = new InvoiceQModel();
            // -1 marks each filter as unset. GetIndexCommon skips its IsOpenBill filtering when
            // that value is -1.
            invoiceQModel.DetailItem = "-1";
            invoiceQModel.IsOpenBill = -1;
            invoiceQModel.OrderState = -1;
            invoiceQModel.PayState = -1;
            Invoice invoice = new Invoice();

            GetIndexCommon(invoiceQModel, 1, invoice);

            return View("/Views/Order/InvoiceManager/InvoiceM.aspx", invoice);
        }

        /// <summary>
        /// Sums TotalAccounts over the order's insurance detail rows. It returns 0 when there are
        /// none.
        /// </summary>
        public decimal GetSubOrderMoney(string code)
        {
            decimal totalMoney = 0;
            IList<VtOrdersDetailModel> _SubList = _SerDetailService.GetInsuranceOrderDetail(code);
            if (_SubList.Count > 0)
            {
                totalMoney = _SubList.Sum(a => a.TotalAccounts);
            }
            return totalMoney;
        }

        /// <summary>
        /// Totals the invoiceable amount of the selected orders for display. The SumMoney argument
        /// is overwritten by the computed total.
        /// </summary>
        public ActionResult GetSumMoney(string detailcodes, int SumMoney, string DetailItem, string DetailTitle)
        {
            InvoiceQModel model = new InvoiceQModel();
            model.DetaiCode = detailcodes;
            model.SumMoney = SumMoney;
            model.DetailItem = DetailItem;
            model.DetailTitle = DetailTitle;
            decimal maxMoney = 0;
            // The "ordercodes" query string value must be present, because it is split without a
            // check.
            string[] orderCodes = Request.QueryString["ordercodes"].Split(',');
            string detailIDString = Request.QueryString["detailcodes"];
            foreach (var item in orderCodes)
            {

                // Matching is by substring. With ordercodes "A1,A2" and detailcodes "A1_D7", A1
                // adds the amount of detail D7, while A2 adds GetMaxInvoiceMoney("A2").
                if (detailIDString == null || detailIDString.IndexOf(item) == -1)
                {
                    maxMoney += GetMaxInvoiceMoney(item);
                }
                else
                {
                    string[] detailIds = detailIDString.Split(',');
                    var orderDetailIds = detailIds.Where(a => a.IndexOf(item) > -1);
                    foreach (var myStr in orderDetailIds)
                    {

                        // The part before '_' is the order code and the part after it is the
                        // detail code.
                        var orderCode = myStr.Split('_')[0];
                        var detailCode = myStr.Split('_')[1];
                        // Single requires exactly one detail with this code among the order's
                        // invoice details, or it throws.
                        var detail = InvoiceDetail.GetInvoiceListByCode(orderCode).Single(a => a.DetaiCode == detailCode);
                        maxMoney += detail.Amount;

                    }

                }

            }
            model.SumMoney = maxMoney;//订单最大可开票
            ViewData["SumMoney"] = maxMoney;
            return View("/Views/Order/InvoiceManager/InvoiceSumMoney.aspx", model);
        }

        /// <summary>
        /// 用户保存开票金额
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string SavaInvoiceMoney(InvoiceQModel model)
        {
            #region
            string[] orderCodes = Request.Form["ordercodes"].Split(',');
            string detailIDString = Request.Form["detailcodes"];
            decimal _value = model.Amount;//输入的金额;
            decimal _MaxMoney = 0;
            // Example: entered 1000 and detail A1_D7 worth 300 leaves 700 for the other orders.
            foreach (var item in orderCodes)
            {
                if (detailIDString != null && detailIDString.IndexOf(item) > -1)
                {
                    string[] detailIds = detailIDString.Split(',');
                    var orderDetailIds = detailIds.Where(a => a.IndexOf(item) > -1);
                    foreach (var myStr in orderDetailIds)
                    {

                        var detailCode = myStr.Split('_')[1];
                        VtInvoiceDetailModel _SubDetail = InvoiceDetail.GetInvoiceDetailByCode(detailCode);
                        _value -= _SubDetail.Amount;

                    }
                }
            }
            #endregion
            // Holds the amount given to the order being processed. It is reassigned on each pass
            // that takes the first branch.
            decimal _SubMoney = 0;
            foreach (var item in orderCodes)
            {

                if (detailIDString == null || detailIDString.IndexOf(item) == -1)
                {

                    if (orderCodes.Length > 0)
                    {
                        // Continuing the example, A2 with a ceiling of 500 gets 500 and leaves
                        // 200. A3 with a ceiling of 400 then gets the remaining 200, which leaves
                        // 0.
                        if (_value > GetMaxInvoiceMoney(item))
                        {
                            _value -= GetMaxInvoiceMoney(item);
                            _SubMoney = GetMaxInvoiceMoney(item);
                        }
                        else
                        {
                            _SubMoney = _value;
                            // After this assignment _value - _SubMoney is 0, so the remainder
                            // always ends at 0 on this branch.
                            _value = (_value - _SubMoney) < 0 ? 0 : (_value - _SubMoney);

                        }
                    }
                    // Each order without selected details gets a new detail row, a new invoice and
                    // a link row. The detail code and the invoice code come from separate
                    // GetSeqNo("11") calls.
                    VtInvoiceDetailModel detailModel = new VtInvoiceDetailModel();
                    detailModel.DetaiCode = DBTools.GetSeqNo("11");
                    detailModel.OrdersCode = item;             //订单编号;
                    detailModel.DetailTitle = model.DetailTitle;//抬头;
                    detailModel.DetailItem = model.DetailItem;  //单位;
                    detailModel.Amount = _SubMoney;           //金额
                    InvoiceDetail.AddDetailInvoice(new List<VtInvoiceDetailModel>() { detailModel });

                    VtInvoiceModel invoiceModel = new VtInvoiceModel();
                    invoiceModel.InvoiceCode = DBTools.GetSeqNo("11");
                    invoiceModel.InvoiceDate = DateTime.Now;
                    invoiceModel.SumMoney = _SubMoney; //本订单开票金额
                    invoiceModel.CreateBy = GlobalContext.Current.UserInfo.EmployeeId;

                    VtFakturierungModel fandtModel = new VtFakturierungModel();
                    fandtModel.InvoiceCode = invoiceModel.InvoiceCode;
                    fandtModel.DetailCode = detailModel.DetaiCode;
                    // Isopenbill 1 on the link row marks the detail as invoiced, which is what the
                    // IsOpenBill filter and ISHasOpenBill look at.
                    fandtModel.Isopenbill = 1;


                    InvoiceDetail.AddInvoice(invoiceModel);
                    InvoiceDetail.AddFakturierung(fandtModel);
                }
                else
                {
                    string[] detailIds = detailIDString.Split(',');
                    var orderDetailIds = detailIds.Where(a => a.IndexOf(item) > -1);
                    // Orders with selected details share one new invoice. Its SumMoney is the sum
                    // of those details' stored amounts.
                    VtInvoiceModel invoiceModel = new VtInvoiceModel();
                    invoiceModel.InvoiceCode = DBTools.GetSeqNo("11");
                    invoiceModel.InvoiceDate = DateTime.Now;
                    invoiceModel.SumMoney = orderDetailIds.Sum(a => InvoiceDetail.GetInvoiceDetailByCode(a.Split('_')[1]).Amount); //本订单开票金额
                    invoiceModel.CreateBy = GlobalContext.Current.UserInfo.EmployeeId;
                    InvoiceDetail.AddInvoice(invoiceModel);
                    foreach (var myStr in orderDetailIds)
                    {

                        //开票ID
                        var detailCode = myStr.Split('_')[1];

                        // Each selected detail keeps its amount and gets the posted title and item
                        // before it is linked to the invoice.
                        var detailModel = InvoiceDetail.GetInvoiceDetailByCode(detailCode);
                        detailModel.DetailItem = model.DetailItem;
                        detailModel.DetailTitle = model.DetailTitle;
                         
                        InvoiceDetail.UpdateInvoiceDetail(detailModel);

                        

                         
                        VtFakturierungModel fandtModel = new VtFakturierungModel();
                        fandtModel.InvoiceCode = invoiceModel.InvoiceCode;
                        fandtModel.DetailCode = detailModel.DetaiCode;
                        fandtModel.Isopenbill = 1;

                        InvoiceDetail.AddFakturierung(fandtModel);
                    }
                    
                }

            }

            
            // Returns the plain string "true" once all orders have been processed.
            return "true";

        }
        /// <summary>
        /// 添加发票信息
        /// </summary>
        public void AddInvoiceMessage()
        {
            // Replaces the current order's invoice details with the posted rows. Existing details
            // that are already invoiced are left in place.
            List<VtInvoiceDetailModel> list = new List<VtInvoiceDetailModel>();
            decimal _AllSubMoney = 0;
            List<InvoiceQModel> getList = GetInvoinceModel();
            if (getList.Count > 0)
            {

                foreach (var item in getList)
                {
                    VtInvoiceDetailModel detail = new VtInvoiceDetailModel();
                    detail.Id = item.Id;
                    detail.DetaiCode = item.DetaiCode;
                    // Only details that ISHasOpenBill reports as not yet opened are collected for
                    // deletion.
                    if (InvoiceDetail.ISHasOpenBill(detail.DetaiCode))
                    {
                    }
                    else
                        list.Add(detail);
                }
                InvoiceDetail.DeleteManyInvoice(list);
                // The list is cleared so it can collect the new rows.
                list.Clear();
            }
            foreach (string strItem in Request.Form.AllKeys)
            {
                // Posted keys look like "txtMoney<row>", where the row suffix pairs with
                // "txttitle<row>" and "txtContent<row>". A bare "txtMoney" key fails the length
                // check and is skipped.
                if (strItem.Length > 8 && strItem.Substring(0, 8) == "txtMoney")
                {
                    string rowNo = strItem.Replace("txtMoney", "");

                    VtInvoiceDetailModel detailModel = new VtInvoiceDetailModel();
                    detailModel.DetaiCode = DBTools.GetSeqNo("11");
                    detailModel.OrdersCode = code;//订单编号
                    detailModel.DetailTitle = Request.Form["txttitle" + rowNo];
                    detailModel.DetailItem = Request.Form["txtContent" + rowNo];
                    // The amount is converted with 0 passed as the fallback value.
                    detailModel.Amount = Convertor.ToDecimal(Request.Form["txtMoney" + rowNo], 0);
                    list.Add(detailModel);
                    _AllSubMoney += detailModel.Amount;
                }
            }
            InvoiceDetail.AddDetailInvoice(list);
            // The order log records the total of the newly added rows only, not of any details
            // that were kept.
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, "修改了发票信息,当前开票金额：" + _AllSubMoney.ToString());
            // Writes a script that alerts the user and tells the parent page's dialog that the
            // save is complete.
            Response.Write("<script>alert('保存成功');window.parent.JqueryDialog.SubmitCompleted('', true, true);</script>");

        }

        /// <summary>
        /// 获取发票列表
        /// </summary>
        /// <returns></returns>
        public List<InvoiceQModel> GetInvoinceModel()
        {
            // Lists the invoice details of the inherited current order code.
            return InvoiceDetail.GetInvoiceListByCode(code);
        }

        /// <summary>
        /// Runs the same search as InvoiceIndex for the posted filters and page index, and renders
        /// only the result partial.
        /// </summary>
        public ActionResult SearchResult(InvoiceQModel _model, int PagedIndex)
        {
            Invoice invoice = new Invoice();

            GetIndexCommon(_model, PagedIndex, invoice);

            return PartialView("/Views/Order/CommonHtmlControl/InvoiceResult.ascx", invoice);
        }

        /// <summary>
        /// 获取开票金额
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public decimal GetMaxInvoiceMoney(string code)
        {

            // Example: an order total of 1000 from source 3 with a B2C amount of 1200 starts at
            // 1200. Subtracting 200 of insurance and 150 of refunds leaves 850.
            var orderModel = _SerMainOrder.GetOrder(code);
            decimal maxMoney = orderModel.TotalAccounts;

            // Only order sources 3 and 4 look at the B2C amount, and it replaces the total only
            // when it is non-null and larger.
            if (new int[] { 3, 4 }.Contains(orderModel.OrderSource))
            {
                //1B订单且B跳转超时 取推送给B端的金额
                var b2cMoney = _SerMainOrder.GetB2CMoney(code, _SerMainOrder.GetOrderDetail(code));
                if (b2cMoney != null)
                {
                    if (b2cMoney > maxMoney)
                        maxMoney = b2cMoney.Value;
                }
            }
            maxMoney -= _SerDetailService.GetInsuranceOrderDetail(code).Sum(a => a.TotalAccounts);

            VTProceedsRefundService _RefundService = new VTProceedsRefundService();
            // Refund records of type 11 lower the ceiling by the sum of their ReceiveRefundSum.
            var _Refund = _RefundService.GetAdditionOrderDetail(code, 11);
            if (_Refund.Count > 0)
            {
                maxMoney -= _Refund.Sum(a => a.ReceiveRefundSum).Value;
            }
            return maxMoney;
        }

        /// <summary>
        /// 首页调用GetIndexCommon
        /// </summary>
        /// <param name="_model"></param>
        /// <param name="PagedIndex"></param>
        /// <param name="invoice"></param>
        private void GetIndexCommon(InvoiceQModel _model, int PagedIndex, Invoice invoice)
        {


            // Builds one entry per order in the paged search, pairing the order row with its
            // invoice details.
            List<temp> _List = new List<temp>();
            invoice.PageInvoiceList = InvoiceDetail.GetPageSearch(_model, PagedIndex);
            foreach (InvoiceQModel item in invoice.PageInvoiceList)
            {
                if (item != null)
                {
                    temp temp = new temp();
                    var invoices = InvoiceDetail.GetInvoiceListByCode(item.OrderCode);
                    var shownInvoices = invoices;
                    if (shownInvoices.Count > 0)
                    {
                        // The filter runs whenever IsOpenBill is not -1. It keeps only the details
                        // whose IsOpenBill equals the filter value, up to the first 1000 matches.
                        if (_model.IsOpenBill != -1 || _model.IsOpenBill == null)
                        {

                            shownInvoices = shownInvoices.Where(a => a.IsOpenBill == _model.IsOpenBill).ToPagedList(1, 1000);
                            if (_model.IsOpenBill == 0)
                            {
                                var openedCount = invoices.Where(a => a.IsOpenBill == 1).Count();
                                // Under filter 0, an order whose details are all opened is left
                                // out. For example, three details all with IsOpenBill 1 means the
                                // order is skipped.
                                if (invoices.Count == openedCount)
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    temp.getInvoiceList = item;
                    // With no filter, or when the order has no details, the full detail list is
                    // shown.
                    temp.getInvoiceQList = shownInvoices;
                    _List.Add(temp);
                }
                // getTempList and GetOrderModel are set inside the loop, so an empty search page
                // leaves both unset.
                invoice.getTempList = _List;
                invoice.GetOrderModel = InvoiceDetail.GetInvoiceQModel();
            }

        }
    }
}
