/*
 * Lists balance records for the financial department and prints payment request forms from them.
 * BalanceListGroup takes paging and filter values from the posted GroupPayMentPrintModel, while
 * InitBalanceListGroup builds fixed defaults around a supplier name. Both fill each row's creator
 * name, then return the .ascx list for Ajax calls and the full .aspx page otherwise. Print builds
 * the form from a stored balance found by its draw code. PrintGroup builds it from request strings
 * plus contract and resource lookups, and both render PaymentRequest.aspx. Every action logs an
 * exception with WriteLog and rethrows it.
 */
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Web;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
namespace Vacation.Controllers.Financial
{
    public class GroupPayMentPrintController : BELTETRA.Web.MVC.Controllers.BaseController
    {
        /// <summary>
        /// These fields are set up in the constructor and shared by the actions of one controller
        /// instance.
        /// </summary>
        VTResourceBalanceService balanceservice = null;

        XMLTools xml;
        CrmSupplierService supplierservice = null;
        ResourceService resourceservice = null;
        EmployeeService employeeService = null;

        public GroupPayMentPrintController()
        {
            //定义Xml路径
            string xmlPath = System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            // Used to turn stored codes into display values from the "ResourcesCurrencyType",
            // "SuppliersSettlementType" and "SettledType" dictionaries.
            xml = new XMLTools(xmlPath);
           
            balanceservice = new VTResourceBalanceService();
            supplierservice = new CrmSupplierService();
            resourceservice = new ResourceService();
            employeeService = new EmployeeService();
        }

        /// <summary>
        /// 单团查询
        /// </summary>
        /// <returns></returns>
        public ActionResult BalanceListGroup(GroupPayMentPrintModel model)
        {
            try
            {
                //调用Service查询单团数据列表
                model.BalanceList = balanceservice.GetResourceBalancePageGroupBy(model.BalanceModel, model.pageIndex, model.pageSize);
                foreach (VtResourceBalanceModel balanceModel in model.BalanceList)
                {
                    // One employee lookup per row on the page, so a page of 10 rows makes 10
                    // calls.
                    balanceModel.CreateByName=employeeService.GetEmployeeById(balanceModel.CreatedBy).Name;
                }
                // An Ajax request gets only the list partial so the page can refresh just the
                // table; any other request gets the full page.
                if (Request.IsAjaxRequest())
                {
                    return View("/Views/Financial/GroupPayMentPrint/BalancePrintList.ascx", model);
                }
                return View("/Views/Financial/GroupPayMentPrint/BalancePrint.aspx", model);
            }
            catch (Exception ex)
            {
                // The error is logged under "团查询" and then thrown again, so the request still ends
                // in the exception.
                ex.WriteLog("团查询", LogMessageType.ERROR);
                throw ex;
            }
        }
       
        /// <summary>
        /// 线路团
        /// </summary>
        /// <returns></returns>
        public ActionResult InitBalanceListGroup(string supplyName)
        {
            try
            {
                // Default query for the first visit: only SupplierName comes from the caller, with
                // PayType -1, DrawState 0, page 1 and 10 rows per page.
                GroupPayMentPrintModel model = new GroupPayMentPrintModel();
                model.BalanceModel = new VtResourceBalanceModel();
                model.BalanceModel.SupplierName = supplyName;
                model.BalanceModel.PayType = -1;
                model.BalanceModel.DrawState = 0;
                model.pageIndex = 1;
                model.pageSize = 10;
                //调用Service查询单团数据列表
                model.BalanceList = balanceservice.GetResourceBalancePageGroupBy(model.BalanceModel, model.pageIndex, model.pageSize);
                foreach (VtResourceBalanceModel balanceModel in model.BalanceList)
                {
                    balanceModel.CreateByName = employeeService.GetEmployeeById(balanceModel.CreatedBy).Name;
                }
                if (Request.IsAjaxRequest())
                {
                    return View("/Views/Financial/GroupPayMentPrint/BalancePrintList.ascx", model);
                }
                return View("/Views/Financial/GroupPayMentPrint/BalancePrint.aspx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.ERROR);
                throw ex;
            }
        }
        /// <summary>
        ///单团付款单打印
        /// </summary>
        /// <returns></returns>
        public ActionResult Print(string ResourceDrawCode)
        {
            try
            {
                GroupPayMentPrintModel model = new GroupPayMentPrintModel();
                // Loads the stored balance by its draw code; the dictionary path is passed so the
                // service can fill its own display values.
                model.BalanceModel = balanceservice.GetBalanceByModel(ResourceDrawCode,Server.MapPath("~/XMLDocument/Dictionary.xml"));
                HotResourcesModel resourcemodel = new HotResourcesModel();
                // The rate of 1 is set on the lookup object before GetHotResourcesByCode replaces
                // it.
                resourcemodel.Exchange_rate = 1;
                // With no ResourceCode the resource lookup is skipped, and currency, resource name
                // and exchange rate stay as GetBalanceByModel returned them.
                if (model.BalanceModel.ResourceCode != null)
                {
                    resourcemodel.ResourcesCode = model.BalanceModel.ResourceCode;
                    resourcemodel = resourceservice.GetHotResourcesByCode(resourcemodel, Server.MapPath("~/XMLDocument/Dictionary.xml"));                   
                    //赋值币种
                    model.BalanceModel.CurrencyValue = xml.GetDictionary("ResourcesCurrencyType", resourcemodel.Currency.ToString());
                    model.BalanceModel.ResourceName = resourcemodel.ResourcesName;
                    model.BalanceModel.ExchangeRate = resourcemodel.Exchange_rate;
                }
                return View("/Views/Financial/GroupPayMentPrint/PaymentRequest.aspx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.ERROR);
                throw ex;
            }
        }
        /// <summary>
        /// 打印领款单
        /// </summary>
        /// <param name="SupplierName"></param>
        /// <param name="SupplierCode"></param>
        /// <param name="DrawMoney"></param>
        /// <param name="ResourceCode"></param>
        /// <param name="BalanceType"></param>
        /// <param name="CreatedBy"></param>
        /// <returns></returns>
        public ActionResult PrintGroup(string SupplierName, string SupplierCode, string DrawMoney,
            string ResourceCode, string BalanceType, string CreatedBy)
        {
            try
            {
                GroupPayMentPrintModel model = new GroupPayMentPrintModel();
                VtResourceBalanceModel resourcebalancemodel = new VtResourceBalanceModel();
                resourcebalancemodel.SupplierName = SupplierName;
                // All fields come from request strings. DrawMoney must parse as a decimal here or
                // the action fails and the error goes to the catch block.
                resourcebalancemodel.DrawMoney = decimal.Parse(DrawMoney);
                // BalanceType is used as a key into the "SuppliersSettlementType" dictionary.
                resourcebalancemodel.BalancetypeValue = xml.GetDictionary("SuppliersSettlementType", BalanceType);
                //查询领款人
                resourcebalancemodel.EmployeeName = employeeService.GetEmployeeById(new Guid(CreatedBy.ToUpper())).Name;
                // The same object is assigned before the rest of its fields are set, so the
                // assignments that follow still show up in the model.
                model.BalanceModel = resourcebalancemodel;
                //大写金额
                resourcebalancemodel.DrawMoneyBig = Rmb.ToCmycurD(DrawMoney == null ? 0 : Decimal.Parse(DrawMoney));
                //通过code查询合同信息
                CommContractService commContractService = new CommContractService();
                // The contract is found by passing SupplierCode to the distributors-code lookup.
                // With no valid contract, SettleValue, AccountNum and BankAccount stay unset.
                CommContractModel commContractmodel= commContractService.GetAvlidContractByDistributorsCode(SupplierCode);
                if(commContractmodel!=null)
                {
                    resourcebalancemodel.SettleValue = xml.GetDictionary("SettledType", commContractmodel.SettledType.ToString());
                    resourcebalancemodel.AccountNum = commContractmodel.SettledNum;
                    resourcebalancemodel.BankAccount = commContractmodel.BankAccount;
                }
                //赋值币种汇率
                HotResourcesModel resourcemodel = new HotResourcesModel();
                // Unlike Print, this resource lookup always runs, whatever ResourceCode holds.
                resourcemodel.Exchange_rate = 1;
                resourcemodel.ResourcesCode = ResourceCode;
                resourcemodel = resourceservice.GetHotResourcesByCode(resourcemodel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
             
                //赋值币种
                resourcebalancemodel.CurrencyValue = xml.GetDictionary("ResourcesCurrencyType", resourcemodel.Currency.ToString());
                resourcebalancemodel.ResourceName = resourcemodel.ResourcesName;
                resourcebalancemodel.ExchangeRate = resourcemodel.Exchange_rate;
                return View("/Views/Financial/GroupPayMentPrint/PaymentRequest.aspx", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.ERROR);
                throw ex;
            }
        }
    }
    /// <summary>
    /// 单团付款单打印
    /// </summary>
    public class GroupPayMentPrintModel
    {
        /// <summary>
        /// Current page number; the list actions pass it and pageSize straight to
        /// GetResourceBalancePageGroupBy.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// 当前页码
        /// </summary>
        public int pageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }
        private int _pageSize;
        /// <summary>
        /// 每页大小
        /// </summary>
        public int pageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        /// <summary>
        /// Used as the query filter by the list actions and as the data of the printed form by
        /// Print and PrintGroup.
        /// </summary>
        private VtResourceBalanceModel _BalanceModel;
        /// <summary>
        /// 单团付款单打印
        /// </summary>
        public VtResourceBalanceModel BalanceModel
        {
            get { return _BalanceModel; }
            set { _BalanceModel = value; }
        }
       
        /// <summary>
        /// One page of balance rows, as returned by GetResourceBalancePageGroupBy, with
        /// CreateByName filled in by the controller.
        /// </summary>
        private BELTETRA.Core.PagedList<VtResourceBalanceModel> _BalanceList;
        /// <summary>
        /// 单团付款单打印
        /// </summary>
        public BELTETRA.Core.PagedList<VtResourceBalanceModel> BalanceList
        {
            get { return _BalanceList; }
            set { _BalanceList = value; }
        }
    }
}
