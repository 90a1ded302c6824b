/*
 * Serves a call-center screen for distributors. An incoming or searched phone number, distributor
 * code or organisation name is resolved to one distributor record. That record is given display
 * names from Dictionary.xml, the employee service and the area service, then shown with its first
 * orders and phone summaries. InitPage, Query and QueryPage follow the same lookup-and-fill path
 * and differ in how the search keys are chosen and which view is returned. Results reach later
 * requests through the Session keys InNumber, HelperModelDis, OnlineDistributor and MemberCall,
 * and reach the view through ViewData; the other actions page summaries, edit one summary and
 * return JSON lookups.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using System.Text.RegularExpressions;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;

namespace BELTETRA.Web.Vacation.Controllers
{
    /// <summary>
    /// Controller for the distributor call-center page; every action builds its own service
    /// instances per request, so no state is kept in fields and everything shared lives in Session
    /// or ViewData.
    /// </summary>
    [Serializable()]
    public class CallCenterDisController : BELTETRA.Web.MVC.Controllers.BaseController
    {
        public CallCenterDisController()
        {

        }
        /// <summary>
        /// Entry point when a call arrives: InNumber is the caller's number and HotNumber is
        /// carried into the MemberCall array unchanged; InNumber must not be null because its
        /// Length is read before any check.
        /// </summary>
        public ActionResult InitPage(string HotNumber, string InNumber)
        {

            EmployeeService employeeService = new EmployeeService();
            CommAreaService commAreaService = new CommAreaService();
            CrmDistributorsService crmDistributorsService = new CrmDistributorsService();
            CrmDistributorsModel distributorsModel = new CrmDistributorsModel();
            // Matches exactly 11 digits starting with 13, 15 or 18, e.g. "13812345678"; anything
            // longer, shorter or with other prefixes fails and is treated as a landline.
            Regex regex = new Regex(@"^(13[0-9]|15[0-9]|18[0-9])\d{8}$");
            // checkType ends up "0" only on the 12-character path and "1" on both other paths; it
            // becomes the last element of the MemberCall array.
            string checkType = "0";

            // A 12-character number is tried as a mobile number with one leading character in
            // front, e.g. "013812345678" becomes "13812345678" and matches the pattern.
            if (InNumber.Length == 12)
            {
                // Because the length is already 12 here, the ternary always takes Substring(1),
                // leaving the last 11 characters.
                var phoneCode = InNumber.Length > 1 ? InNumber.Substring(1) : InNumber;
                if (regex.IsMatch(phoneCode))
                {
                    // InNumber itself is overwritten with the 11-digit form, so the Session value
                    // and MemberCall below hold the stripped number, not what was dialled.
                    InNumber = InNumber.Substring(1);
                    // GetModeInfo takes its keys in the order code, mobile, telephone,
                    // organisation name, employee; here only the mobile slot is filled.
                    distributorsModel = crmDistributorsService.GetModeInfo("", InNumber, "", "", "");
                    checkType = "0";
                }
                else distributorsModel = crmDistributorsService.GetModeInfo("", "", InNumber, "", "");
            }
            else if (regex.IsMatch(InNumber))
            {
                // An 11-digit mobile number passed as-is is looked up in the mobile slot.
                distributorsModel = crmDistributorsService.GetModeInfo("", InNumber, "", "", "");
                checkType = "1";
            }
            else
            {
                // Every other length, including a 12-character number whose tail is not a mobile
                // number, is looked up in the telephone slot.
                distributorsModel = crmDistributorsService.GetModeInfo("", "", InNumber, "", "");
                checkType = "1";
            }
            //存值
            if (!InNumber.IsNullOrEmpty())
                Session["InNumber"] = InNumber.ToTrim();

            //分销主接口                    
            string[] membercall = new string[] { "00000", "匿名", InNumber.ToTrim(), "1", HotNumber, checkType };

            // From here to the end the found and not-found paths diverge; the found path writes
            // four Session entries and the ViewData model, the other path writes a blank caller
            // model and clears the distributor.
            if (distributorsModel != null)
            {
                // The bean keeps the distributor's employee name and organisation name in Session
                // under HelperModelDis for later requests.
                LabelValueBean bean = new LabelValueBean();
                bean.LevelName = new SysDictionary();
                bean.MemberName = new SysDictionary();
                bean.LevelName.Value = distributorsModel.EmployeeName;
                bean.MemberName.Value = distributorsModel.OrganName;
                Session["HelperModelDis"] = bean;

                // Audit state and validity codes are turned into their display text by looking up
                // the numeric value, as a string, in the AuditState and IsAvlid groups of
                // Dictionary.xml.
                XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                distributorsModel.StateName = (xml.GetDictionary("AuditState", distributorsModel.State.ToString())).Value;
                distributorsModel.IsAvlidValue = (xml.GetDictionary("IsAvlid", distributorsModel.IsAvlid.ToString())).Value;
                // The creator's name is filled only when the employee is found; otherwise
                // CreateByName keeps whatever the service returned.
                EmployeeModel employeeModel = employeeService.GetEmployeeById(distributorsModel.CreateBy);
                if (employeeModel != null)
                    distributorsModel.CreateByName = employeeModel.Name;
                // Area, city and province names are each read by code from the area service; the
                // result's Value is used directly.
                distributorsModel.AreaName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.AreaCode }).Value;
                distributorsModel.CityName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.CityCode }).Value;
                distributorsModel.ProvinceName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.ProvinceCode }).Value;

                // ViewData and Session hold the same object, so the CustomerType set just below is
                // also visible to the view.
                ViewData["DistributorsModel"] = distributorsModel;

                //客户类型
                if (distributorsModel.Channel == 1) distributorsModel.CustomerType = 3;
                else if (distributorsModel.Channel == 3) distributorsModel.CustomerType = 4;
                else if (distributorsModel.Channel == 2) distributorsModel.CustomerType = 5;
                else if (distributorsModel.Channel == 4) distributorsModel.CustomerType = 3;

                // Channel maps to CustomerType as 1→3, 2→5, 3→4, 4→3; any other channel leaves
                // CustomerType as loaded.
                Session["OnlineDistributor"] = distributorsModel;

                // The default code "00000" and default name are replaced by the distributor's code
                // and organisation name before the array is stored.
                membercall[0] = distributorsModel.DistributorsCode;
                membercall[1] = distributorsModel.OrganName;
                Session["MemberCall"] = membercall;

            }
            else
            {
                // Unknown caller: a blank model carries only the number, as MobilePhone when it
                // has 11 characters (for example a stripped 12-character number) and as TelPhone
                // otherwise.
                CrmDistributorsModel callerModel = new CrmDistributorsModel();
                if (InNumber.Length == 11)
                    callerModel.MobilePhone = InNumber;
                else
                    callerModel.TelPhone = InNumber;

                ViewData["DistributorsModel"] = callerModel;
                // distributorsModel is null on this path, so this clears any distributor left in
                // Session by an earlier call.
                Session["OnlineDistributor"] = distributorsModel;
                Session["MemberCall"] = membercall;
            }
            //订单信息                       
            if (distributorsModel != null)
            {
                // Orders and phone summaries are loaded only for a known distributor; both start
                // at page 1 with 5 rows.
                VTOrdersService vTOrdersService = new VTOrdersService();
                VtOrdersModel vtOrdersModel = new VtOrdersModel();
                // The code is read back from ViewData, which on this path holds the same object as
                // distributorsModel.
                vtOrdersModel.DistributorCode = ((CrmDistributorsModel)ViewData["DistributorsModel"]).DistributorsCode;
                // The dictionary file path is passed along so the order service can resolve its
                // own display text.
                PagedList<VtOrdersModel> vtOrdersList = vTOrdersService.GetOrderPageListByDistributorCode(vtOrdersModel, 1, 5, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (vtOrdersList != null)
                    ViewData["list"] = vtOrdersList;
                //电话小结信息
                PhoneSummanyService phoneSummanyService = new PhoneSummanyService();
                // Type "1" restricts the summaries to this distributor kind, keyed by the
                // distributor code as CustomerNum.
                CrmPhoneSummanyModel phoneSummanyModel = new CrmPhoneSummanyModel();
                phoneSummanyModel.CustomerNum = distributorsModel.DistributorsCode;
                phoneSummanyModel.Type = "1";
                PagedList<CrmPhoneSummanyModel> phoneSummanyList = phoneSummanyService.GetPhoneSummanyLsit(phoneSummanyModel, 1, 5, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (phoneSummanyList != null)
                    ViewData["phonesumlist"] = phoneSummanyList;
            }
            // Both paths render the full CallCenterDis view; without a distributor the order and
            // summary lists are simply absent from ViewData.
            return View("CallCenterDis");
        }

        /// <summary>
        ///分销商信息检索
        /// </summary>
        /// <returns></returns>
        public ActionResult Query(string DistributorsCode, string MobilePhone, string TelPhone, string OrganName, string employeeID, int pageIndex, int pageSize)
        {
            // The employee service is used only to resolve the creator's name; QueryPage skips
            // that step.
            EmployeeService employeeService = new EmployeeService();
            CommAreaService commAreaService = new CommAreaService();
            CrmDistributorsService crmDistributorsService = new CrmDistributorsService();
            string[] membercall = new string[] { "00000", "匿名", MobilePhone.ToTrim(), "1", "", "1" };
            // All keys go to the service unchanged, so empty ones are left for GetModeInfo to
            // handle.
            CrmDistributorsModel distributorsModel = crmDistributorsService.GetModeInfo(DistributorsCode, MobilePhone, TelPhone, OrganName, employeeID);

            //存值
            if (distributorsModel != null)
            {
                LabelValueBean bean = new LabelValueBean();
                bean.LevelName = new SysDictionary();
                bean.MemberName = new SysDictionary();
                bean.LevelName.Value = distributorsModel.EmployeeName;
                bean.MemberName.Value = distributorsModel.OrganName;
                Session["HelperModelDis"] = bean;

                XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                distributorsModel.StateName = (xml.GetDictionary("AuditState", distributorsModel.State.ToString())).Value;
                distributorsModel.IsAvlidValue = (xml.GetDictionary("IsAvlid", distributorsModel.IsAvlid.ToString())).Value;
                EmployeeModel employeeModel = employeeService.GetEmployeeById(distributorsModel.CreateBy);
                if (employeeModel != null)
                    distributorsModel.CreateByName = employeeModel.Name;
                distributorsModel.AreaName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.AreaCode }).Value;
                distributorsModel.CityName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.CityCode }).Value;
                distributorsModel.ProvinceName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.ProvinceCode }).Value;

                ViewData["DistributorsModel"] = distributorsModel;

                //客户类型
                if (distributorsModel.Channel == 1) distributorsModel.CustomerType = 3;
                else if (distributorsModel.Channel == 3) distributorsModel.CustomerType = 4;
                else if (distributorsModel.Channel == 2) distributorsModel.CustomerType = 5;
                else if (distributorsModel.Channel == 4) distributorsModel.CustomerType = 3;

                Session["OnlineDistributor"] = distributorsModel;

                membercall[0] = distributorsModel.DistributorsCode;
                membercall[1] = distributorsModel.OrganName;
            }
            else
            {
                // Without a match, both entered numbers are copied so the form shows what was
                // searched for.
                CrmDistributorsModel callerModel = new CrmDistributorsModel();
                callerModel.MobilePhone = MobilePhone;
                callerModel.TelPhone = TelPhone;
                ViewData["DistributorsModel"] = callerModel;
                // Clears the Session distributor, since distributorsModel is null here.
                Session["OnlineDistributor"] = distributorsModel;
            }
            //订单信息                       
            if (distributorsModel != null)
            {
                VTOrdersService vTOrdersService = new VTOrdersService();
                VtOrdersModel vtOrdersModel = new VtOrdersModel();
                vtOrdersModel.DistributorCode = ((CrmDistributorsModel)ViewData["DistributorsModel"]).DistributorsCode;
                // Orders follow the requested page, e.g. pageIndex 2 with pageSize 5 asks for rows
                // 6 to 10.
                PagedList<VtOrdersModel> vtOrdersList = vTOrdersService.GetOrderPageListByDistributorCode(vtOrdersModel, pageIndex, pageSize, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (vtOrdersList != null)
                    ViewData["list"] = vtOrdersList;
                //电话小结信息
                PhoneSummanyService phoneSummanyService = new PhoneSummanyService();
                CrmPhoneSummanyModel phoneSummanyModel = new CrmPhoneSummanyModel();
                phoneSummanyModel.CustomerNum = distributorsModel.DistributorsCode;
                phoneSummanyModel.Type = "1";
                // Phone summaries stay fixed at page 1 with 5 rows whatever page of orders was
                // asked for.
                PagedList<CrmPhoneSummanyModel> phoneSummanyList = phoneSummanyService.GetPhoneSummanyLsit(phoneSummanyModel, 1, 5, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (phoneSummanyList != null)
                    ViewData["phonesumlist"] = phoneSummanyList;
            }

            return View("CallCenterDis");
        }
        /// <summary>
        ///分销商信息检索
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryPage(string DistributorsCode, string MobilePhone, string TelPhone, string OrganName, int pageIndex, int pageSize)
        {
            CommAreaService commAreaService = new CommAreaService();
            CrmDistributorsService crmDistributorsService = new CrmDistributorsService();
            string[] membercall = new string[] { "00000", "匿名", MobilePhone.ToTrim(), "1", "", "1" };
            // The employee slot is passed as an empty string.
            CrmDistributorsModel distributorsModel = crmDistributorsService.GetModeInfo(DistributorsCode, MobilePhone, TelPhone, OrganName, "");

            //存值
            if (distributorsModel != null)
            {
                LabelValueBean bean = new LabelValueBean();
                bean.LevelName = new SysDictionary();
                bean.MemberName = new SysDictionary();
                bean.LevelName.Value = distributorsModel.EmployeeName;
                bean.MemberName.Value = distributorsModel.OrganName;
                Session["HelperModelDis"] = bean;

                XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                distributorsModel.StateName = (xml.GetDictionary("AuditState", distributorsModel.State.ToString())).Value;
                distributorsModel.IsAvlidValue = (xml.GetDictionary("IsAvlid", distributorsModel.IsAvlid.ToString())).Value;

                distributorsModel.AreaName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.AreaCode }).Value;
                distributorsModel.CityName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.CityCode }).Value;
                distributorsModel.ProvinceName = commAreaService.GetCommAreaByCode(new CommAreaModel() { Code = distributorsModel.ProvinceCode }).Value;

                ViewData["DistributorsModel"] = distributorsModel;

                //客户类型
                if (distributorsModel.Channel == 1) distributorsModel.CustomerType = 3;
                else if (distributorsModel.Channel == 3) distributorsModel.CustomerType = 4;
                else if (distributorsModel.Channel == 2) distributorsModel.CustomerType = 5;
                else if (distributorsModel.Channel == 4) distributorsModel.CustomerType = 3;

                Session["OnlineDistributor"] = distributorsModel;

                membercall[0] = distributorsModel.DistributorsCode;
                membercall[1] = distributorsModel.OrganName;
            }
            else
            {
                CrmDistributorsModel callerModel = new CrmDistributorsModel();
                callerModel.MobilePhone = MobilePhone;
                callerModel.TelPhone = TelPhone;
                ViewData["DistributorsModel"] = callerModel;
                Session["OnlineDistributor"] = distributorsModel;
            }
            //订单信息                     
            if (distributorsModel != null)
            {
                VTOrdersService vTOrdersService = new VTOrdersService();
                VtOrdersModel vtOrdersModel = new VtOrdersModel();
                vtOrdersModel.DistributorCode = ((CrmDistributorsModel)ViewData["DistributorsModel"]).DistributorsCode;
                // The requested page of orders is what the OrderList partial shows on an AJAX
                // call.
                PagedList<VtOrdersModel> vtOrdersList = vTOrdersService.GetOrderPageListByDistributorCode(vtOrdersModel, pageIndex, pageSize, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (vtOrdersList != null)
                    ViewData["list"] = vtOrdersList;
                //电话小结信息
                PhoneSummanyService phoneSummanyService = new PhoneSummanyService();
                CrmPhoneSummanyModel phoneSummanyModel = new CrmPhoneSummanyModel();
                phoneSummanyModel.CustomerNum = distributorsModel.DistributorsCode;
                phoneSummanyModel.Type = "1";
                PagedList<CrmPhoneSummanyModel> phoneSummanyList = phoneSummanyService.GetPhoneSummanyLsit(phoneSummanyModel, 1, 5, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (phoneSummanyList != null)
                    ViewData["phonesumlist"] = phoneSummanyList;
            }
            // AJAX requests get only the OrderList partial so the page can swap the grid in place;
            // ordinary requests re-render the whole screen.
            if (Request.IsAjaxRequest())
                return PartialView("OrderList");
            else
                return View("CallCenterDis");
        }
        /// <summary>
        /// 分销电话小结分页
        /// </summary>
        /// <returns></returns>
        public ActionResult PhoneSumPage(string DistributorsCode, int pageIndex, int pageSize, int phonePageId)
        {
            PhoneSummanyService phoneSummanyService = new PhoneSummanyService();
            CrmPhoneSummanyModel phoneSummanyModel = new CrmPhoneSummanyModel();
            phoneSummanyModel.CustomerNum = DistributorsCode;
            phoneSummanyModel.Type = "1";
            // Type "1" matches the summary filter used by the other actions, so paging shows the
            // same set.
            PagedList<CrmPhoneSummanyModel> phoneSummanyList = phoneSummanyService.GetPhoneSummanyLsit(phoneSummanyModel, pageIndex, pageSize, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            PhoneSummanyQModel qModel = new PhoneSummanyQModel();
            qModel.PhoneSummanyList = phoneSummanyList;
            // Concatenating with "" turns the int into its decimal string, e.g. 3 becomes "3".
            qModel.phonePageId = phonePageId + "";
            if (phoneSummanyList != null)
                ViewData["phonesumlist"] = phoneSummanyList;

            // The partial gets both the model and the ViewData copy of the list.
            return PartialView("PhonesumList", qModel);
        }
        /// <summary>
        /// 查看 修改 电话小结
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPhoneSummanyBySummanyCode(PhoneSummanyQModel qModel)
        {
            // Order matters: InitData fills CustomerType from the core dictionary, then
            // PhoneSummanyData overwrites it with the list built from Dictionary.xml, so the view
            // gets the latter.
            InitData();
            PhoneSummanyData();
            PhoneSummanyService phoneSummanyService = new PhoneSummanyService();
            // Only the code is taken from the request; the summary itself is reloaded from the
            // service, and phonePageId is passed back so the view can return to the same page.
            PhoneSummanyQModel model = new PhoneSummanyQModel() { PhoneSummany = phoneSummanyService.GetPhoneSummanyBySummanyCode(qModel.PhoneSummany.SummanyCode), phonePageId = qModel.phonePageId };
            return View("ModifyPhoneSummany", model);
        }
        /// <summary>
        /// Saves an edited summary; a request without a SummanyCode is ignored and the reply is
        /// still "success", so the caller cannot tell a skipped save from a done one.
        /// </summary>
        public string ModifyPhoneSummany(PhoneSummanyQModel qModel)
        {
            if (!string.IsNullOrEmpty(qModel.PhoneSummany.SummanyCode))
            {
                PhoneSummanyService phoneSummanyService = new PhoneSummanyService();
                phoneSummanyService.ModifyPhoneSummanyByCode(qModel.PhoneSummany);
            }
            return "success";
        }
        /// <summary>
        /// Puts four core dictionary lists into ViewData for the summary form's choices.
        /// </summary>
        private void InitData()
        {
            ViewData["BusinessTypeCall"] = BELTETRA.Core.Dictionary.FindDictionary("BusinessTypeCall");
            ViewData["ProductTypeCall"] = BELTETRA.Core.Dictionary.FindDictionary("ProductTypeCall");
            ViewData["TypeName"] = BELTETRA.Core.Dictionary.FindDictionary("PhoneSummanyType");
            ViewData["CustomerType"] = BELTETRA.Core.Dictionary.FindDictionary("CustomerType");
        }
        /// <summary>
        /// Builds five drop-down lists from groups in Dictionary.xml; each list starts with an
        /// empty-value placeholder, so an unselected field posts an empty string.
        /// </summary>
        private void PhoneSummanyData()
        {
            string fileName = Server.MapPath("~/XMLDocument/Dictionary.xml");
            BELTETRA.Core.Tools.XMLTools xml = new BELTETRA.Core.Tools.XMLTools(fileName);
            //SelectItem 国际线路
            List<SelectListItem> intItemList = new List<SelectListItem>();
            SelectListItem intItemListAll = new SelectListItem { Value = "", Text = "--请选择--" };
            // Items keep the dictionary Key as the posted value and the Value as the shown text.
            System.Collections.Generic.IList<BELTETRA.Core.Tools.SysDictionary> intdt = xml.GetDictionaryList("InternationLine");
            intItemList.Add(intItemListAll);
            foreach (BELTETRA.Core.Tools.SysDictionary sd in intdt)
            {
                SelectListItem SelectItem = new SelectListItem { Value = sd.Key, Text = sd.Value };
                intItemList.Add(SelectItem);
            }
            ViewData["InternationLine"] = intItemList;

            //SelectItem 国内线路
            SelectListItem inlItemListAll = new SelectListItem { Value = "", Text = "--请选择--" };
            List<SelectListItem> inlItemList = new List<SelectListItem>();
            inlItemList.Add(inlItemListAll);
            System.Collections.Generic.IList<BELTETRA.Core.Tools.SysDictionary> inldt = xml.GetDictionaryList("InlandLine");
            foreach (BELTETRA.Core.Tools.SysDictionary sd in inldt)
            {
                SelectListItem SelectItem = new SelectListItem { Value = sd.Key, Text = sd.Value };
                inlItemList.Add(SelectItem);
            }
            ViewData["InlandLine"] = inlItemList;

            //SelectItem 自由行
            SelectListItem freeItemListAll = new SelectListItem { Value = "", Text = "--请选择--" };
            List<SelectListItem> freeItemList = new List<SelectListItem>();
            freeItemList.Add(freeItemListAll);
            System.Collections.Generic.IList<BELTETRA.Core.Tools.SysDictionary> freedt = xml.GetDictionaryList("FreeWalker");
            foreach (BELTETRA.Core.Tools.SysDictionary sd in freedt)
            {
                SelectListItem SelectItem = new SelectListItem { Value = sd.Key, Text = sd.Value };
                freeItemList.Add(SelectItem);
            }
            ViewData["FreeWalker"] = freeItemList;

            //SelectItem 信息来源
            SelectListItem infItemListAll = new SelectListItem { Value = "", Text = "--请选择--" };
            List<SelectListItem> infItemList = new List<SelectListItem>();
            infItemList.Add(infItemListAll);
            System.Collections.Generic.IList<BELTETRA.Core.Tools.SysDictionary> infdt = xml.GetDictionaryList("InforSource");
            foreach (BELTETRA.Core.Tools.SysDictionary sd in infdt)
            {
                SelectListItem SelectItem = new SelectListItem { Value = sd.Key, Text = sd.Value };
                infItemList.Add(SelectItem);
            }
            ViewData["InforSource"] = infItemList;

            // 客户类型
            SelectListItem customerItemListAll = new SelectListItem { Value = "", Text = "--请选择--" };
            List<SelectListItem> customerItemList = new List<SelectListItem>();
            customerItemList.Add(customerItemListAll);
            System.Collections.Generic.IList<BELTETRA.Core.Tools.SysDictionary> customerdt = xml.GetDictionaryList("CustomerType");
            foreach (BELTETRA.Core.Tools.SysDictionary sd in customerdt)
            {
                SelectListItem SelectItem = new SelectListItem { Value = sd.Key, Text = sd.Value };
                customerItemList.Add(SelectItem);
            }
            // Replaces the CustomerType entry that InitData set when both run, as they do in
            // GetPhoneSummanyBySummanyCode.
            ViewData["CustomerType"] = customerItemList;

        }
        /// <summary>
        /// 获取公司信息
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryOrgan(string key)
        {
            CrmDistributorsService service = new CrmDistributorsService();
            var o = new BELTETRA.Model.System.OrganModel { OrganName = key };
            var list = service.GetOrganByOrganName(o);

            // Json without JsonRequestBehavior.AllowGet is refused by MVC on GET requests, so this
            // lookup must be called with POST.
            return base.Json(list);
        }
        /// <summary>
        /// Returns employees found by key as JSON; like QueryOrgan it must be called with POST
        /// because GET is refused.
        /// </summary>
        public ActionResult QueryEmployee(string key)
        {
            var service = new BELTETRA.Biz.Vacation.CrmDistributorsService();
            var list = service.GetEmployeeBy(key);

            return base.Json(list);
        }
    }
}
