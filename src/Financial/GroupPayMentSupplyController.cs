/*
 * Builds the supplier payment-request screen for group charges and raises payable entries for
 * those charges. CheckList fills dropdowns from an XML dictionary. On first load it only seeds
 * default filters; otherwise it queries a paged list and an unpaged list of charges for the
 * logged-in product manager. Each row is labelled requested or not by whether balanceservice
 * already holds a payout for its team and resource. PayTotal reruns the unpaged query, calls
 * InsertBalance for each charge with no payout yet, and then sets IsGetMoney to 2 on the rows of a
 * second query. InsertBalance inserts one balance entry and links that team and resource's visa
 * check rows to it.
 */
#region
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
#endregion
namespace Vacation.Controllers.Financial
{
    /// <summary>
    /// The constructor builds the dictionary reader and each service once, and every action of the
    /// same controller instance reuses them.
    /// </summary>
    public class GroupPayMentSupplyController : BaseController
    {
        /// <summary>
        /// Reader over Dictionary.xml that CheckList uses to turn stored codes into display text.
        /// </summary>
        private XMLTools xml;
        private VTResourceCheckService _resourcecheckService;
        private ResourceService resourceservice;
        private VTResourceBalanceService balanceservice;
        /// <summary>
        /// A second instance of the same service type as _resourcecheckService. PayTotal uses it to
        /// update charges, and InsertBalance uses it for the visa lookup.
        /// </summary>
        private VTResourceCheckService checkservice;
        private VTResourceBalanceDetailService checkdetailservice;
        public GroupPayMentSupplyController()
        {
            // Uses HttpContext.Current because the controller's own Server property needs a
            // ControllerContext, which is not yet set while the constructor runs.
            string filePath = System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            xml = new XMLTools(filePath);
            _resourcecheckService = new VTResourceCheckService();
            resourceservice=new ResourceService();
            balanceservice = new VTResourceBalanceService();
            checkservice = new VTResourceCheckService();
            checkdetailservice = new VTResourceBalanceDetailService();
        }

        private void InitData()
        {
             

            //款项类型
            var IsGetMoneyType = new List<SelectListItem>();
            // Reads the same dictionary file as the field reader, through a fresh instance.
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(filePath);
            var resu = xml.GetDictionaryList("IsGetMoney");
      
            foreach (var info in resu)
            {
                // Only keys "0" and "2" are offered, the two states that CheckList shows as not
                // requested and requested.
                if (info.Key == "0" || info.Key == "2")
                {
                    var item = new SelectListItem { Value = info.Key, Text = info.Value };
                    IsGetMoneyType.Add(item);
                }
            }
            ViewData["IsGetMoney"] = IsGetMoneyType;
            var JieSuanType = new List<SelectListItem>();
            var Settlementtype = xml.GetDictionaryList("SuppliersSettlementType");
            foreach (var info in Settlementtype)
            {
                var item = new SelectListItem { Value = info.Key, Text = info.Value };
                JieSuanType.Add(item);
            }
            ViewData["JieSuanType"] = JieSuanType;
        }
        /// <summary>
        /// Serves both the full page and its Ajax-refreshed list from one action, using the same
        /// model for filters and results.
        /// </summary>
        public ActionResult CheckList(GroupPayMentSupplyModel model)//团款请款
        {
            try
            {
                InitData();
                // The logged-in user's ID overwrites any posted value, so every query below is
                // limited to that product manager.
                model.ProductManagerId = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.LoginId;
                model.ProductManagerName = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name;
                // A null CrmSupplierModel means no filter form was posted. The action then sets
                // defaults (page 1 of 10, IsAvlid -1, SettledType 1, IsGetMoney 0), returns an
                // empty list and runs no query.
                if (model.CrmSupplierModel == null)
                {
                    model.pageIndex = 1;
                    model.pageSize = 10;
                    model.CrmSupplierModel = new CrmSupplierModel();
                    model.CrmSupplierModel.IsAvlid = -1;
                    model.CommContractModel = new CommContractModel();
                    model.CommContractModel.SettledType = 1;

                    model.VtResourceCheckModel = new VtResourceCheckModel();
                    model.VtResourceCheckModel.IsGetMoney = 0;
                    model.VtResourceCheckModelList = new PagedList<VtResourceCheckModel>();
                }
                else
                {
                    model.VtResourceCheckModelList = _resourcecheckService.GetCheckListGroup(model.CrmSupplierModel, model.CommContractModel, model.VtResourceCheckModel, model.pageIndex, model.pageSize, model.ProductManagerId);//分页列表
                    foreach (var item in model.VtResourceCheckModelList)
                    {
                        item.ResourcesTypeValue = xml.GetDictionary("ResourcesType", item.ResourcesType.ToString());//资源类型
                        item.CurrencyValue = xml.GetDictionary("ResourcesCurrencyType", item.Currency.ToString());//币种
                        // One payout lookup runs per row, so a page of 10 rows makes 10 extra
                        // queries. The label comes from whether a payout exists, not from the
                        // row's stored IsGetMoney.
                        var detail = balanceservice.GetPayoutListTeam(item.TeamNum, item.ResourcesCode);
                        if (detail.Count == 0)//是否请款
                            item.IsGetMoneyValue = xml.GetDictionary("IsGetMoney", "0");
                        else
                            item.IsGetMoneyValue = xml.GetDictionary("IsGetMoney", "2");
                    }

                    // Totals are read from the filter object's Sum fields after this call; they
                    // are not added up here.
                    model.VtResourceCheckModelNoPageList = _resourcecheckService.GetCheckListGroupNoPage(model.CrmSupplierModel, model.CommContractModel, model.VtResourceCheckModel, model.ProductManagerId);
                    model.TotalPay = model.VtResourceCheckModel.SumAccount;
                    model.AdultsNumber = model.VtResourceCheckModel.SumAdultsNumber;
                    model.ChildrenNumber = model.VtResourceCheckModel.SumChildrenNumber;
                    // The currency name comes from the first unpaged row only. An empty result or
                    // a null currency leaves CurrencyName unset.
                    if (model.VtResourceCheckModelNoPageList.Count > 0)
                        if (model.VtResourceCheckModelNoPageList[0].Currency != null)

                            model.CurrencyName = xml.GetDictionary("ResourcesCurrencyType", model.VtResourceCheckModelNoPageList[0].Currency.ToString()).Value;
                }
                // Ajax requests get only the list control; other requests get the whole page.
                if (Request.IsAjaxRequest())
                    return View("/Views/Financial/GroupPayMentSupply/CheckList.ascx", model);
                return View("/Views/Financial/GroupPayMentSupply/Check.aspx", model);
            }
            catch (Exception ex)
            {
                // Logs the error and rethrows it, so the caller still sees the failure.
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }

        }


        public string Pay(string code, string JieSuanType, string ExchangeRate)
        {
            string result = "";
            try
            {
                
                // Reads code as ';'-separated entries, each holding a team number and a resource
                // code separated by ','. Empty entries, such as one left by a trailing ';', are
                // skipped. An entry without a comma throws on codestring[1], and the catch turns
                // that into the failure message.
                string[] arrayString = code.Split(';');
                foreach (string str in arrayString)
                {
                    if (str!="")
                    {
                        string[] codestring = str.Split(',');
                        var detail = balanceservice.GetPayoutListTeam(codestring[0], codestring[1]);  
                        if(detail.Count==0)
                        {
                         
                        }
                      
                    }
                }
                result = "请款成功！";
            }
            catch
            {
                result = "请款失败！";
            } 
           
            return result;
        }


        /// <summary>
        /// Raises payment requests for every charge that matches the posted filters, not just the
        /// current page. One payable entry is inserted per charge that has none yet, and then the
        /// charges are marked as requested; a failed insert stops it with the failure message.
        /// </summary>
        public string PayTotal(GroupPayMentSupplyModel model, string JieSuanType, string ExchangeRate)
        {
            string result = "";
            try
            {
                // Overwrites the posted manager ID so that the unpaged query covers only the
                // current user's charges across all pages.
                model.ProductManagerId = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.LoginId;
                model.ProductManagerName = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name;
                model.VtResourceCheckModelNoPageList = _resourcecheckService.GetCheckListGroupNoPage(model.CrmSupplierModel, model.CommContractModel, model.VtResourceCheckModel, model.ProductManagerId);
                foreach (var item in model.VtResourceCheckModelNoPageList)
                {
                    string TeamNum = item.TeamNum;
                    string ResourceCode = item.ResourcesCode;
                    // The amount travels as text and InsertBalance parses it back with
                    // decimal.Parse, so both conversions use the current culture's format.
                    string DrawMoney =item.TotalPrice.ToString();
                    string OrdersCode ="";
                    string OrdersDetailCode = "";
                    int OrderSource = 0;
                    int FundType =1;
                    // A charge with no ProductType keeps FundType 1 and empty order codes.
                    // ProductType 1 gives FundType 2; any other value copies the order codes.
                    if (item.ProductType!=null)
                    {
                        if(item.ProductType==1)//自产品
                        {
                            FundType = 2;
                        }
                        else
                        {
                             FundType = 1;
                             OrdersCode = item.OrdersCode;
                             OrdersDetailCode = item.OrdersDetailCode;
                             OrderSource = 0;
                        }
                    }
                 
                    // The same existence check that CheckList uses to label a row as requested.
                    var detail = balanceservice.GetPayoutListTeam(TeamNum, ResourceCode);  
                    // InsertBalance binds its arguments by position, so the order here decides
                    // which model field each value reaches. It catches its own errors and returns
                    // a message string. A team and resource that already have an entry get no other.
                    if (detail.Count == 0 && InsertBalance(TeamNum, ResourceCode, DrawMoney , JieSuanType, ExchangeRate , FundType,OrdersCode,OrdersDetailCode,OrderSource) != "请款成功！")
                        return "请款失败！";
                }

                // Reached only if every needed insert succeeded; an early return leaves earlier
                // inserts in place and marks no charge. This query is GetCheckListNoPage, not the
                // Group variant, so the rows updated are whatever it returns.
                model.VtResourceCheckModelNoPageList = _resourcecheckService.GetCheckListNoPage(model.CrmSupplierModel, model.CommContractModel, model.VtResourceCheckModel, model.ProductManagerId);
                foreach (var item in model.VtResourceCheckModelNoPageList)
                {
                    // 2 is the requested key, matching the label CheckList derives from an
                    // existing payout.
                    item.IsGetMoney = 2;
                    checkservice.UpdateVtResourceById(item);
                }
                result = "请款成功！";
            }
            catch
            {
                // Any exception, including one from an update, yields the failure message; inserts
                // and updates already done stay.
                result = "请款失败！";
            }

            return result;
        }
        /// <summary>
        /// NonAction keeps this public method from being reachable as a route. It returns a message
        /// string instead of throwing.
        /// </summary>
        [NonAction]
        public string InsertBalance(string TeamNum, string ResourceCode, string DrawMoney, string BalanceType, string ExchangeRate, int FundType, string OrdersCode, string OrdersDetailCode, int OrderSource)
        {
           
            try
            {
                HotResourcesModel rs = new HotResourcesModel();
                rs.ResourcesCode = ResourceCode;
                // The lookup's result replaces rs. If it returns null, reading rs.Supplier throws
                // and the catch returns the failure text.
                rs = resourceservice.GetHotResourcesByCode(rs);
                VtResourceBalanceModel model = new VtResourceBalanceModel();
                // This code also keys every detail row inserted below, tying them to this entry.
                model.ResourceDrawCode = DBTools.GetSeqNo("18");
                model.FinancingType = 1; //小团的应付类型
                 model.FundType = FundType; //款项类型
                 model.OrdersCode = OrdersCode;
                 model.OrdersDetailCode = OrdersDetailCode;
                model.OrderSource = OrderSource;
                model.TeamNum = TeamNum;
                model.SupplierCode = rs.Supplier;
                model.SupplierName = rs.SupplierName;
                // BalanceType arrives as the JieSuanType text and must parse as an integer;
                // otherwise the catch returns the failure text.
                model.BalanceType = int.Parse(BalanceType);
                model.DrawMoney = decimal.Parse(DrawMoney);
                model.DrawState = 0;
                model.CreatedBy = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.LoginId;
                model.DrawDate = DateTime.Now;
                model.ResourceCode = ResourceCode;
                // A null rate becomes 1, while an empty or non-numeric string throws and ends in
                // failure.
                if (ExchangeRate != null)
                    model.ExchangeRate = decimal.Parse(ExchangeRate);
                else
                   model.ExchangeRate = 1;
                // The main entry is inserted before the detail rows, so if a later detail insert
                // fails, this entry remains and the failure text is still returned.
                balanceservice.Insert(model);
                //循环签证
                List<VtResourceCheckModel> list = checkservice.GetResourceCheckVisaByTeamNum(TeamNum,ResourceCode);
                if (list.Count > 0)
                {
                    VtResourceBalanceDetailModel balanceDetail;
                    foreach (var vi in list)
                    {
                        balanceDetail = new VtResourceBalanceDetailModel();
                        balanceDetail.ResourceDrawCode = model.ResourceDrawCode;
                        balanceDetail.ResourceCheckCode = vi.ResourceCheckCode;
                        balanceDetail.OrdersCode = vi.OrdersCode;
                        checkdetailservice.Insert(balanceDetail);

                    }
                }
                return "请款成功！";
            }
            catch (Exception)
            {
                // This text differs from PayTotal's own failure message, but PayTotal treats any
                // return other than the exact success text as failure.
                return "请款失败";
            }
        }
    }
    /// <summary>
    /// Carries the posted filters and paging in, and the lists, totals and currency name back out
    /// to the views.
    /// </summary>
    public class GroupPayMentSupplyModel
    {
        public int pageIndex { get; set; }  //页数

        public int pageSize { get; set; }	//每页的个数

        public CrmSupplierModel CrmSupplierModel { get; set; }//供应商

        public CommContractModel CommContractModel { get; set; }

        public VtResourceCheckModel VtResourceCheckModel { get; set; }//团号+请款状态

        public PagedList<VtResourceCheckModel> VtResourceCheckModelList { get; set; }//供应商团队签证对账分页列表


        public List<VtResourceCheckModel> VtResourceCheckModelNoPageList { get; set; }//供应商团队签证对账非分页列表

        /// <summary>
        /// Taken from the filter's SumAccount after a query. It stays null on first load.
        /// </summary>
        public decimal? TotalPay { get; set; }//本次请款总额

        public string CurrencyName { get; set; } //币种

        public int PeopleNumber { get; set; } //成团产品及线路产品的人数

        public int AdultsNumber { get; set; } //成团产品及线路产品的成人数

        public int ChildrenNumber { get; set; } //成团产品及线路产品的儿童数

        /// <summary>
        /// Set from the login ID on each request, never from the form.
        /// </summary>
        public Guid ProductManagerId { get; set; }//产品计调ID

        public string ProductManagerName { get; set; }//产品计调姓名




    }
}
