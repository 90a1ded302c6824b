/*
 * Serves the pages for a tour group's cost accounting: opening and reviewing the accounting sheet,
 * editing sub-orders and fixed or non-fixed costs, raising payment requests against a resource,
 * listing accountings for different roles, and exporting a finance spreadsheet. Each action reads
 * data through TeamCheckManagerService, fills ViewData with dropdown lists read from the
 * Dictionary.xml file, and returns a view by relative path. Save actions call the service and then
 * call the matching search or modify action, so the refreshed list comes back in the same
 * response. The sheet-opening actions store IsGathering in Session, and the cost-list actions
 * later read it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core.Web;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Model.System;
using BELTETRA.Biz.Vacation;

namespace Vacation.Controllers.Group
{
    /// <summary>
    /// Controller for the accounting pages. Most actions wrap their work in try/catch, write the
    /// exception to the log with a short label, and then rethrow it, so failures still reach the
    /// caller after being logged.
    /// </summary>
    public class TeamCheckController : BaseController
    {
        /// <summary>
        /// Main service for accounting records, costs, payment requests and list queries. Almost
        /// every action goes through it.
        /// </summary>
        private TeamCheckManagerService _teamCheckService;
        /// <summary>
        /// Order-detail service, used only by DeductionOrder. SearchResourceBycode and
        /// GetOrdersDetail create their own VTOrdersDetailService instead.
        /// </summary>
        private VTOrdersDetailService _orderDetailService;
        /// <summary>
        /// MVC creates a new controller for each request, so every request gets fresh service
        /// instances. Nothing carries over between requests except what is put into Session.
        /// </summary>
        public TeamCheckController()
        {
            _teamCheckService = new TeamCheckManagerService();
            _orderDetailService = new VTOrdersDetailService();
        }

        /// <summary>
        /// Opens the editable accounting sheet for team number code and creates the accounting
        /// record on the first visit. The order of steps matters: ViewData dropdowns are filled
        /// first, GetTeamCheck builds the model, the stored record is then looked up or created,
        /// and only after that can remarks be loaded by its CheckCode.
        /// </summary>
        public ActionResult ModifyTeamCheck(string code)
        {
            try
            {
                InitData();
                InitDateResources();
                TeamCheckQModel model = new TeamCheckQModel();
                model = _teamCheckService.GetTeamCheck(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // SeachTeamResource and SearchResourceFix read this value back and unbox it with
                // (int). Unboxing a missing entry throws, so this action or ModifyTeamCheckOut
                // must run earlier in the same session.
                Session["IsGathering"] = model.TeamGroupModel.IsGathering;
                model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);//检查核算是否已做过
                if (model.TeamCheckModel == null)
                {
                    // First visit: AddTeamCheck saves a record built from the model, and
                    // ExistTeamCheck is queried again to load the stored record. The next line
                    // dereferences its CheckCode, which would throw if the record were still null.
                    _teamCheckService.AddTeamCheck(model);
                    model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);
                }
                model.TeamCheckRemarksList = _teamCheckService.GetTeamCheckRemarks(model.TeamCheckModel.CheckCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Fills the InitOrderList dropdown from both order lists on the model.
                // OrdersModelList is briefly extended inside InitOrderCode.
                InitOrderCode(model.OrdersModelList, model.OrdersModelListCan);
                return View("../Group/TeamCheck/TeamCheck", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("制作单团核算");
                throw ex;
            }
        }
        /// <summary>
        /// Review page for the same sheet. It also loads the back-reason dropdown, and sets
        /// IsCheck, which the view receives.
        /// </summary>
        public ActionResult CheckModifyTeamCheck(string code)
        {
            try
            {
                InitData();
                InitDateResources();
                InitBackReasons();
                TeamCheckQModel model = new TeamCheckQModel();
                model = _teamCheckService.GetTeamCheck(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);//检查核算是否已做过
                // IsCheck starts true and is recomputed only when the team's gross is negative.
                model.IsCheck = true;

                // A negative gross requires a director role that matches the route type. RouteType
                // 1 or 2, RouteType 3 and RouteType 4 each pick a different role name. For
                // example, RouteType 3 with TeamGross -50 and no matching role on the user gives
                // IsCheck false.
                if (model.TeamGross < 0)
                {
                    string rolename = "";
                    if (model.TeamGroupModel.RouteType == 1 || model.TeamGroupModel.RouteType == 2)
                        rolename = "度假系统_国内产品总监";
                    else if (model.TeamGroupModel.RouteType == 3)
                        rolename = "度假系统_国外短线产品总监";
                    else if (model.TeamGroupModel.RouteType == 4)
                        rolename = "度假系统_国外长线产品总监";
                    // string.Equals is an ordinal, case-sensitive comparison, so the role name
                    // must match exactly. ToList().Count() > 0 is just a test that at least one
                    // role matched.
                    model.IsCheck = GlobalContext.Current.LoginUserRoles.Where(role => role.RoleName.Equals(rolename)).ToList().Count() > 0 ? true : false;
                }

                if (model.TeamCheckModel == null)
                {
                    // Unlike ModifyTeamCheck, this path logs an operation record with OpState 10
                    // before creating the accounting. The record is therefore written only on the
                    // visit that creates it.
                    _teamCheckService.AddTeamOperateRecord(new TeamOperateRecordModel()
                    {
                        TeamNum = code,
                        OpState = 10,
                        OperatorContent = "制作单团核算"
                    });
                    _teamCheckService.AddTeamCheck(model);
                    model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);
                }
                model.TeamCheckRemarksList = _teamCheckService.GetTeamCheckRemarks(model.TeamCheckModel.CheckCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Renders from the TeamPM folder. Unlike ModifyTeamCheck, it neither stores
                // IsGathering in Session nor builds the order dropdown.
                return View("../Group/TeamPM/TeamCheck", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查看单团核算");
                throw ex;
            }
        }
        /// <summary>
        /// Read view for OP users. It uses the same create-if-missing flow as ModifyTeamCheck but
        /// skips the Session flag and the order dropdown.
        /// </summary>
        public ActionResult ModifyTeamCheckOp(string code)
        {
            try
            {
                InitData();
                InitDateResources();
                TeamCheckQModel model = new TeamCheckQModel();
                model = _teamCheckService.GetTeamCheck(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);//检查核算是否已做过
                if (model.TeamCheckModel == null)
                {
                    _teamCheckService.AddTeamCheck(model);
                    model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);
                }
                model.TeamCheckRemarksList = _teamCheckService.GetTeamCheckRemarks(model.TeamCheckModel.CheckCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/TeamCheck/TeamCheckOp", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP查看单团核算");
                throw ex;
            }
        }

        /// <summary>
        /// Builds the InitOrderList dropdown from both lists. li is the same reference as
        /// ordersModelList, not a copy, so the second list's items are appended to the caller's
        /// list. They are removed again once the dropdown is built. Example: 3 orders plus 1 in
        /// ordersModelListCan give the placeholder plus 4 codes.
        /// </summary>
        public void InitOrderCode(IList<VtOrdersModel> ordersModelList, IList<VtOrdersModel> ordersModelListCan)
        {
            IList<VtOrdersModel> li = ordersModelList;
            foreach (VtOrdersModel model in ordersModelListCan)
            {
                li.Add(model);
            }
            // The first entry has an empty value and the select-prompt text. Every dropdown
            // builder in this controller starts this way.
            List<SelectListItem> selectListItem = new List<SelectListItem>();
            SelectListItem selectItem = new SelectListItem
            {
                Value = "",
                Text = "--请选择--"
            };
            selectListItem.Add(selectItem);
            foreach (VtOrdersModel model in li)
            {
                // Each order's code is used as both the submitted value and the shown text.
                selectItem = new SelectListItem
                {
                    Value = model.OrdersCode,
                    Text = model.OrdersCode
                };
                selectListItem.Add(selectItem);
            }
            ViewData["InitOrderList"] = selectListItem;
            // Removal must come after ViewData is set. Removing earlier would drop those codes
            // from the dropdown. When no model appears in both lists, the caller's list ends with
            // exactly its original items.
            foreach (VtOrdersModel model in ordersModelListCan)
            {
                li.Remove(model);
            }
        }

        /// <summary>
        /// Follows the same flow as ModifyTeamCheck, including the Session flag and the order
        /// dropdown, and also sets an IsOutGroup flag for the view.
        /// </summary>
        public ActionResult ModifyTeamCheckOut(string code, int? isCheck)
        {
            try
            {
                InitData();
                InitDateResources();
                TeamCheckQModel model = new TeamCheckQModel();
                model = _teamCheckService.GetTeamCheck(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                Session["IsGathering"] = model.TeamGroupModel.IsGathering;
                model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);//检查核算是否已做过
                if (model.TeamCheckModel == null)
                {
                    _teamCheckService.AddTeamCheck(model);
                    model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);
                }
                model.TeamCheckRemarksList = _teamCheckService.GetTeamCheckRemarks(model.TeamCheckModel.CheckCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Stored as the string "0", not as a number.
                ViewData["IsOutGroup"] = "0";
                InitOrderCode(model.OrdersModelList, model.OrdersModelListCan);
                // Only the presence of isCheck matters: any value, even 0, gives OutGroupInfo, and
                // null gives OutTeamCheckInfo.
                if (isCheck.HasValue)
                    return View("../Group/TeamCheck/OutGroupInfo", model);
                else
                    return View("../Group/TeamCheck/OutTeamCheckInfo", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("制作单团核算");
                throw ex;
            }
        }

        /// <summary>
        /// 团子订单【查询】
        /// </summary>
        /// <param name="code">团号</param>
        public ActionResult SeachTeamGroupDetail(string code)
        {
            try
            {
                // Lists a team's sub-orders by team number. It is also the refresh target for
                // AddTeamGroupDetail and DeleteTeamGroupDetail, which pass the team number back
                // in.
                TeamCheckQModel qmodel = new TeamCheckQModel();
                qmodel.TeamGroupDetailList = _teamCheckService.GetTeamGroupDetailList(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));

                return View("../Group/TeamCheck/TeamOrderRList", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询团子订单");
                throw ex;
            }
        }

        /// <summary>
        /// 团子订单【添加】
        /// </summary>
        public ActionResult AddTeamGroupDetail(TeamCheckQModel model)
        {
            try
            {
                // Saves the posted sub-order, then re-renders the list using
                // model.TeamGroupModel.TramNum. The form must therefore post the team number
                // alongside TeamGroupDetailModel; a null TeamGroupModel would throw here after the
                // save.
                _teamCheckService.AddTeamGroupDetail(model.TeamGroupDetailModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SeachTeamGroupDetail(model.TeamGroupModel.TramNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加团子订单");
                throw ex;
            }
        }

        /// <summary>
        /// 团子订单【删除】
        /// </summary>
        public ActionResult DeleteTeamGroupDetail(string code, string tramNum)
        {
            try
            {
                // code identifies the sub-order to delete. tramNum is used only to re-render the
                // team's list afterwards.
                _teamCheckService.DeleteTeamGroupDetail(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SeachTeamGroupDetail(tramNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加团子订单");
                throw ex;
            }
        }

        /// <summary>
        /// 成本类别（非固定）【查询】
        /// </summary>
        public ActionResult SeachTeamResource(string code)
        {
            try
            {
                TeamCheckQModel qmodel = new TeamCheckQModel();
                // Loads the team's non-fixed cost rows for the list view.
                qmodel.TeamResourceList = _teamCheckService.GetTeamResourceList(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qmodel.TeamGroupModel = new TeamGroupModel();
                // Unboxing a missing Session entry throws, so this list works only after a sheet
                // action has stored IsGathering in this session. The view gets a bare
                // TeamGroupModel that carries just this flag.
                qmodel.TeamGroupModel.IsGathering = (int)Session["IsGathering"];
                return View("../Group/TeamCheck/TeamOrderSubCList", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 成本类别（非固定）【添加】
        /// </summary>
        public ActionResult AddTeamResource(TeamCheckQModel model)
        {
            try
            {
                // Saves the non-fixed cost from VtResourceCheckModel and returns the refreshed
                // list for the posted team number.
                _teamCheckService.AddTeamResource(model.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SeachTeamResource(model.TeamGroupModel.TramNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 成本类别（删除）
        /// </summary>
        public ActionResult DeleteTeamResource(string code, string tramNum)
        {
            try
            {
                // A cost that already has a payment-request balance is refused with a plain text
                // message. In that case the caller gets text content instead of the list view.
                if (_teamCheckService.ExistResourceBalance(code))
                    return Content("抱歉，此成本已请款，无法删除！");
                _teamCheckService.DeleteTeamResource(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SeachTeamResource(tramNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("删除非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 根据资源code查询资源名称
        /// </summary>
        public ActionResult SearchResourceBycode(string code, int type, string teamCode)
        {
            try
            {
                // Builds the add-cost form pre-filled for one resource: its currency name from the
                // dictionary, its reserve price as the default payable amount, and the
                // resource-name dropdown for the type.
                XMLTools tools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                TeamCheckQModel qModel = new TeamCheckQModel();
                qModel.ResourcesModel = _teamCheckService.GetHotResourcesByCode(code);
                // GetHotResourcesByCode can return null. Every later use of ResourcesModel is
                // guarded, so an unknown code still renders the form, just without resource data.
                if (qModel.ResourcesModel != null)
                    qModel.ResourcesModel.CurrencyName = tools.GetDictionary("ResourcesCurrencyType", qModel.ResourcesModel.Currency.ToString());


                // Resources of this type become dropdown entries: Key is the submitted value and
                // Value is the shown text.
                IList<SysDictionary> productType = _teamCheckService.GetResourcesList(type);

                List<SelectListItem> selectListItem = new List<SelectListItem>();

                SelectListItem selectItem = new SelectListItem()
                {
                    Value = "",
                    Text = "--请选择--"
                };
                selectListItem.Add(selectItem);

                foreach (var ele in productType)
                {
                    selectItem = new SelectListItem()
                    {
                        Value = ele.Key,
                        Text = ele.Value
                    };
                    selectListItem.Add(selectItem);
                }
                // Replaces the placeholder-only list that InitData puts under the same key.
                ViewData["ResourcesNameList"] = selectListItem;
                InitDateResources();
                // Ensures the nested cost model exists before TotalPayable is assigned on the next
                // line.
                if (qModel.VtResourceCheckModel == null) qModel.VtResourceCheckModel = new VtResourceCheckModel();
                if (qModel.ResourcesModel != null) qModel.VtResourceCheckModel.TotalPayable = qModel.ResourcesModel.ReservePrice;
                // For resource type 18, TopTips is the tip amount recorded on the team's orders
                // minus the TotalPayable already booked on resource checks for the team.
                if (type == 18 && qModel.ResourcesModel != null)
                {
                    VTOrdersDetailService service = new VTOrdersDetailService();
                    decimal? ptips = service.GetTeamOrderDetailByTeam(teamCode, "小费");
                    // Sums TotalPayable over whatever GetResourceCheckByTeam returns for this team
                    // with these filter arguments. An empty result sums to 0.
                    decimal? ftips = new BELTETRA.Biz.Vacation.FinancialManager.VTResourceCheckService().GetResourceCheckByTeam(teamCode, 2, 1, 18).Sum(check => check.TotalPayable);
                    // Example: order tips 500 and booked checks of 120 and 80 give 500 - 200 =
                    // 300. If no tips were found, ptips is null and counts as 0, so the same
                    // checks give -200.
                    qModel.ResourcesModel.TopTips = (ptips ?? 0) - ftips;
                }
                return View("../Group/TeamCheck/TeamOrderSubCAdd", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("根据资源code获取资源");
                throw ex;
            }
        }

        /// <summary>
        /// 根据资源类型查询下拉列表
        /// </summary>
        public ActionResult SearchResourceName(int type, string teamCode)
        {
            try
            {
                // Empty add-cost form for a resource type. ResourcesModel carries only the type,
                // and the dropdown lists that type's resources.
                TeamCheckQModel qModel = new TeamCheckQModel();
                qModel.ResourcesModel = new HotResourcesModel();
                qModel.ResourcesModel.ResourcesType = type;

                // Same dropdown source as SearchResourceBycode, so both forms offer identical
                // resource names for a type.
                IList<SysDictionary> productType = _teamCheckService.GetResourcesList(type);

                List<SelectListItem> selectListItem = new List<SelectListItem>();

                SelectListItem selectItem = new SelectListItem()
                {
                    Value = "",
                    Text = "--请选择--"
                };
                selectListItem.Add(selectItem);

                foreach (var ele in productType)
                {
                    selectItem = new SelectListItem()
                    {
                        Value = ele.Key,
                        Text = ele.Value
                    };
                    selectListItem.Add(selectItem);
                }
                ViewData["ResourcesNameList"] = selectListItem;

                // Must run here too, because this form is requested separately and ViewData does
                // not survive between requests.
                InitDateResources();

                return View("../Group/TeamCheck/TeamOrderSubCAdd", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加非固定成本");
                throw ex;
            }
        }


        /// <summary>
        /// Fills TeamOrderTypeList from the TeamOrderType dictionary. ResourcesNameList gets only
        /// the placeholder, because no resource type is chosen when the sheet opens.
        /// </summary>
        private void InitData()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> productType = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            // GetDictionaryList returns the entries of one named group. Their Key and Value become
            // the item value and text, in the order returned.
            IList<SysDictionary> pType = xml.GetDictionaryList("TeamOrderType");

            productType.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                productType.Add(selectItem);
            }
            ViewData["TeamOrderTypeList"] = productType;

            List<SelectListItem> productRoute = new List<SelectListItem>();
            SelectListItem selectItemRoute = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            productRoute.Add(selectItemRoute);
            // Later actions such as SearchResourceName overwrite this key with a real list.
            ViewData["ResourcesNameList"] = productRoute;
        }

        /// <summary>
        /// 初始化资源类型
        /// </summary>
        public void InitDateResources()
        {
            // Fills ResourcesTypeList, the cost-type dropdown. The sheet actions and both add-cost
            // forms call it.
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> productType = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("ResourcesType");

            productType.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                productType.Add(selectItem);
            }
            ViewData["ResourcesTypeList"] = productType;
        }

        /// <summary>
        /// 初始化退回原因
        /// </summary>
        public void InitBackReasons()
        {
            // Fills BackReasonsList from the BackReasons dictionary. Among the actions here, only
            // CheckModifyTeamCheck calls it.
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> backReasons = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("BackReasons");

            backReasons.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                backReasons.Add(selectItem);
            }
            ViewData["BackReasonsList"] = backReasons;
        }

        public ActionResult ModifyResourceBalanceSupply(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode,
          string Isfix)
        {
            try
            {
                // Fills FinanceInOutMode before the form is built.
                InitDateResourceBalance();
                // Looks up the resource first. An unknown code skips everything in the if block
                // and renders the form with no cost or balance data.
                HotResourcesModel model = _teamCheckService.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel qModel = new TeamCheckQModel();
                if (model != null)
                {
                    // Copies the resource's identity and supplier into a new cost model, with the
                    // team number and the passed check code.
                    qModel.VtResourceCheckModel = new VtResourceCheckModel()
                    {
                        TeamNum = teamCode,
                        ResourcesCode = model.ResourcesCode,
                        ResourcesName = model.ResourcesName,
                        SupplierName = model.SupplierName,
                        SupplierCode = model.Supplier,
                        ResourceCheckCode = resourceCheckCode
                    };
                    // Supplier variant: queries through SearchResourceBalanceSupply with the given
                    // resourceCheckCode. ModifyResourceBalance instead calls SearchResourceBalance
                    // with an empty check code.
                    qModel.ResourceBalanceList = _teamCheckService.SearchResourceBalanceSupply(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                    qModel.VtResourceCheckModel.TotalPrice = totalPrice;
                    qModel.VtResourceCheckModel.TotalPocket = totalPocket;
                    decimal? PayTotalPrice = 0;
                    qModel.ResourceBalance = new VtResourceBalanceModel();
                    // isMoney stays empty when the resource has no earlier requests. The loop sets
                    // it to "1" as soon as one exists.
                    qModel.ResourceBalance.isMoney = "";
                    foreach (var ele in qModel.ResourceBalanceList)
                    {
                        qModel.ResourceBalance.isMoney = "1";
                        // Only requests with DrawState 0 count toward the amount already
                        // requested. Requests in other states are left out of PayTotalPrice.
                        if (ele.DrawState == 0)
                        {
                            PayTotalPrice = PayTotalPrice + ele.DrawMoney;
                        }
                    }

                    qModel.VtResourceCheckModel.PayTotalPrice = PayTotalPrice;
                    // Suggested new request = total price - amount already paid (TotalPocket) -
                    // requested so far, with nulls counted as 0. Example: price 1000, pocket 200,
                    // DrawState-0 requests 300 and 100 give 1000 - 200 - 400 = 400.
                    qModel.ResourceBalance.DrawMoney = (totalPrice ?? 0) - (totalPocket ?? 0) - (PayTotalPrice ?? 0);
                    // The resource's exchange rate becomes the form's starting rate.
                    qModel.ResourceBalance.ExchangeRate = model.Exchange_rate;
                    // The Isfix string is passed through unchanged for the posted form to carry.
                    qModel.ResourceBalance.isFix = Isfix;
                }
                return View("../Group/TeamCheck/AddPayoutSupply", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("申请请款");
                throw ex;
            }
        }

        /// <summary>
        /// Same flow and arithmetic as ModifyResourceBalanceSupply, but it queries
        /// SearchResourceBalance and renders the AddPayout view.
        /// </summary>
        public ActionResult ModifyResourceBalance(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode,
            string Isfix)
        {
            try
            {
                InitDateResourceBalance();
                HotResourcesModel model = _teamCheckService.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel qModel = new TeamCheckQModel();
                if (model != null)
                {
                    qModel.VtResourceCheckModel = new VtResourceCheckModel()
                    {
                        TeamNum = teamCode,
                        ResourcesCode = model.ResourcesCode,
                        ResourcesName = model.ResourcesName,
                        SupplierName = model.SupplierName,
                        SupplierCode = model.Supplier,
                        ResourceCheckCode = resourceCheckCode
                    };
                    // Here the check code is passed empty instead of using the resourceCheckCode
                    // argument. That argument still goes into VtResourceCheckModel above.
                    qModel.ResourceBalanceList = _teamCheckService.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, "");
                    qModel.VtResourceCheckModel.TotalPrice = totalPrice;
                    qModel.VtResourceCheckModel.TotalPocket = totalPocket;
                    decimal? PayTotalPrice = 0;
                    qModel.ResourceBalance = new VtResourceBalanceModel();
                    qModel.ResourceBalance.isMoney = "";
                    foreach (var ele in qModel.ResourceBalanceList)
                    {
                        qModel.ResourceBalance.isMoney = "1";
                        if (ele.DrawState == 0)
                        {
                            PayTotalPrice = PayTotalPrice + ele.DrawMoney;
                        }
                    }

                    // PayTotalPrice is shown alongside the totals and is also used in the
                    // DrawMoney formula below.
                    qModel.VtResourceCheckModel.PayTotalPrice = PayTotalPrice;
                    qModel.ResourceBalance.DrawMoney = (totalPrice ?? 0) - (totalPocket ?? 0) - (PayTotalPrice ?? 0);
                    qModel.ResourceBalance.ExchangeRate = model.Exchange_rate;
                    qModel.ResourceBalance.isFix = Isfix;
                }
                return View("../Group/TeamCheck/AddPayout", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("申请请款");
                throw ex;
            }
        }

        public ActionResult AddResourceBalance(TeamCheckQModel qModel)
        {
            try
            {
                // Marks the request with isTicket 1 before saving. The ticket path in
                // AddResourceTicketBalance uses 0.
                qModel.ResourceBalance.isTicket = 1;
                // Passes null as the last argument. AddResourceBalanceIsfix passes 1 to the same
                // service method.
                _teamCheckService.AddResourceBalance(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"), null);
                // Returns the refreshed request list for the team and resource, queried with an
                // empty check code.
                return SerachResourceBalance(qModel.ResourceBalance.TeamNum, qModel.ResourceBalance.ResourceCode,"");
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票申请请款");
                throw ex;
            }
        }

        public ActionResult AddResourceBalanceIsfix(TeamCheckQModel qModel)
        {
            try
            {
                qModel.ResourceBalance.isTicket = 1;
                // Fixed-cost variant: saves with 1 as the last argument.
                _teamCheckService.AddResourceBalance(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1);
                // The refreshed list is queried with the posted ResourceCheckCode rather than an
                // empty one.
                return SerachResourceBalance(qModel.ResourceBalance.TeamNum, qModel.ResourceBalance.ResourceCode, qModel.ResourceBalance.ResourceCheckCode);

            }
            catch (Exception ex)
            {
                ex.WriteLog("机票申请请款");
                throw ex;
            }
        }

        /// <summary>
        /// Request list with a grand total. This is the refresh target for the two
        /// AddResourceBalance actions.
        /// </summary>
        public ActionResult SerachResourceBalance(string teamCode, string resourceCode,string resourceCheckCode)
        {
            try
            {
                TeamCheckQModel qModel = new TeamCheckQModel();
                qModel.ResourceBalanceList = _teamCheckService.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                decimal? PayTotalPrice = 0;
                // Unlike the form actions, this total adds DrawMoney for every request regardless
                // of DrawState. Example: requests of 300 (state 0) and 50 (state 1) show 350 here
                // but 300 in the form.
                foreach (var ele in qModel.ResourceBalanceList)
                {
                    PayTotalPrice = PayTotalPrice + ele.DrawMoney;
                }
                qModel.VtResourceCheckModel = new VtResourceCheckModel() { PayTotalPrice = PayTotalPrice };
                return View("../Group/TeamCheck/PayoutList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票申请请款查询");
                throw ex;
            }
        }

        /// <summary>
        /// 门票请款
        /// </summary>
        public ActionResult PaymentRequest(string code, string teamCode)
        {
            // No service call: both codes are passed to the view through ViewData. The view lives
            // under the Order folder.
            ViewData["BalanceCode"] = code;
            ViewData["TeamCode"] = teamCode;
            return View("../Order/Subpage/PaymentRequest");
        }

        /// <summary>
        /// Fills the FinanceInOutMode dropdown from the SuppliersSettlementType dictionary. Every
        /// payment-request form calls it.
        /// </summary>
        public void InitDateResourceBalance()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> productType = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("SuppliersSettlementType");

            productType.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                productType.Add(selectItem);
            }
            ViewData["FinanceInOutMode"] = productType;
        }

        /// <summary>
        /// Ticket request form. It loads the resource's requests and its ticket checks, and
        /// PayTotalPrice counts only DrawState 0 requests. Unlike the other request forms, it does
        /// not compute a suggested DrawMoney.
        /// </summary>
        public ActionResult ModifyResourceTicket(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode)
        {
            try
            {
                InitDateResourceBalance();
                HotResourcesModel model = _teamCheckService.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel qModel = new TeamCheckQModel();
                if (model != null)
                {
                    qModel.VtResourceCheckModel = new VtResourceCheckModel()
                    {
                        TeamNum = teamCode,
                        ResourcesCode = model.ResourcesCode,
                        ResourcesName = model.ResourcesName,
                        SupplierName = model.SupplierName,
                        SupplierCode = model.Supplier,
                        ResourceCheckCode = resourceCheckCode
                    };
                    qModel.ResourceBalanceList = _teamCheckService.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                    // Ticket check rows for this team and resource, shown with the requests.
                    qModel.ResourceListTicket = _teamCheckService.GetResourceCheckTicketModelByOrder(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode);
                    qModel.VtResourceCheckModel.TotalPrice = totalPrice;
                    qModel.VtResourceCheckModel.TotalPocket = totalPocket;
                    decimal? PayTotalPrice = 0;
                    foreach (var ele in qModel.ResourceBalanceList)
                    {
                        if (ele.DrawState == 0)
                        {
                           PayTotalPrice = PayTotalPrice + ele.DrawMoney;
                        }
                    }
                    qModel.VtResourceCheckModel.PayTotalPrice = PayTotalPrice;
                    // Guarantees a non-null balance model before the exchange rate is set on it.
                    if (qModel.ResourceBalance == null)
                    {
                        qModel.ResourceBalance = new VtResourceBalanceModel();
                    }
                    qModel.ResourceBalance.ExchangeRate = model.Exchange_rate;
                }
                return View("../Group/TeamCheck/AddPayoutTicket", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("申请请款");
                throw ex;
            }
        }

        public ActionResult AddResourceTicketBalance(TeamCheckQModel qModel)
        {
            try
            {
                // Ticket requests are saved with isTicket 0 and a null last argument.
                qModel.ResourceBalance.isTicket = 0;
                _teamCheckService.AddResourceBalance(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"), null);
                // Re-renders the ticket form with the totals from the posted balance and an empty
                // check code, so the new request appears in the list.
                return ModifyResourceTicket(qModel.ResourceBalance.TeamNum, qModel.ResourceBalance.ResourceCode,
                                            qModel.ResourceBalance.TotalPrice, qModel.ResourceBalance.TotalPocket, "");
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票申请请款");
                throw ex;
            }
        }

        /// <summary>
        /// 初始化固定成本详情修改
        /// </summary>
        public ActionResult ModifyResourceFix(string teamCode, string resourceCode)
        {
            try
            {
                TeamCheckQModel qModel = new TeamCheckQModel();
                // Loads the fixed-cost rows of one resource on the team for the edit form.
                qModel.ResourceList = _teamCheckService.GetTeamResourceFixList(teamCode, resourceCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/TeamCheck/TeamOrderFixedUpdate", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("初始化固定成本详情修改");
                throw ex;
            }
        }

        public ActionResult UpdateResourceFix(TeamCheckQModel qModel)
        {
            try
            {
                // Saves the edited fixed cost, then shows the team's fixed-cost list. That list
                // needs IsGathering in Session.
                _teamCheckService.UpdateResourceCheck(qModel.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SearchResourceFix(qModel.VtResourceCheckModel.TeamNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("修改固定成本");
                throw ex;
            }
        }

        public ActionResult ModifyResourceFixBatch(string teamCode, string resourceCode)
        {
            try
            {
                TeamCheckQModel qModel = new TeamCheckQModel();
                qModel.ResourceList = _teamCheckService.GetTeamResourceFixList(teamCode, resourceCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // The loop with break takes the first row as the template for the batch form. If
                // the list is empty, VtResourceCheckModel keeps whatever the new model holds.
                foreach (var ele in qModel.ResourceList)
                {
                    qModel.VtResourceCheckModel = ele;
                    break;
                }
                return View("../Group/TeamCheck/TeamOrderFixedBatch", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("初始化固定成本(批量)修改");
                throw ex;
            }
        }

        public ActionResult UpdateResourceFixBatch(TeamCheckQModel qModel)
        {
            try
            {
                // Sends a single posted cost model to the batch update. Which rows it changes is
                // decided inside the service.
                _teamCheckService.UpdateResourceCheckBatch(qModel.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SearchResourceFix(qModel.VtResourceCheckModel.TeamNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("(批量)修改固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 查询成本类别（固定）
        /// </summary>
        public ActionResult SearchResourceFix(string  code)
        {
            try
            {
                TeamCheckQModel qModel = new TeamCheckQModel();
                // Fixed-cost list for team number code. It is also the refresh target for both
                // fixed-cost update actions.
                qModel.ResourceList = _teamCheckService.GetResourceFixList(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qModel.TeamGroupModel = new TeamGroupModel();
                // Unboxes the Session flag the same way as SeachTeamResource and needs the same
                // earlier sheet visit.
                qModel.TeamGroupModel.IsGathering = (int)Session["IsGathering"];
                return View("../Group/TeamCheck/TeamOrderFixed",qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询固定成本");
                throw ex;
            }
        }
        #region PM审核
        /// <summary>
        /// [PM审核]修改团详情的审核状态
        /// </summary>
        public ActionResult UpdateTeamGroupState(string code,int state,string remark,string teamCheckCode,int? backReasons,int? ApprovalStatusAgo)
        {
            try
            {
                // Packs team number, new state and ApprovalStatusAgo into a TeamGroupModel, and
                // passes remark, check code and back reason separately. The JSON body is always
                // the same fixed string, so a caller can only tell success from an exception.
                _teamCheckService.UpdateTeamGroupState(new TeamGroupModel() { TramNum = code, ApprovalStatus = state,ApprovalStatusAgo = ApprovalStatusAgo }, Server.MapPath("~/XMLDocument/Dictionary.xml"), remark,teamCheckCode,backReasons);
                return Json("dd");
            }
            catch (Exception ex)
            {
                ex.WriteLog("单团提交 审核");
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// First load of the accounting list. It fills the filter dropdowns and then forces a role
        /// filter. isRole 1 sets ProductType 1 and shows every approval status; any other value
        /// sets IsProductManage 1 and shows the reduced status list.
        /// </summary>
        public ActionResult SerachTeamCheck(TeamSearchQModel model,int isRole)
        {
            try
            {
                InitDataProductType();
                InitDataCheck();
                if (model.TeamGroupModel == null)
                {
                    model.TeamGroupModel = new TeamGroupModel();
                }
                if (isRole == 1) //OP系统
                {
                    InitDataCheckIsOP();
                    model.TeamGroupModel.ProductType = 1; //OP系统
                }
                else//PM角色
                {
                    InitDataCheckIsRole();
                    model.TeamGroupModel.IsProductManage =1;//PM角色的权限
                }
                // The page comes from PagedSetting.PagedIndex of the posted model, with the page
                // size fixed at 10.
                model.TeamCheckList = _teamCheckService.GetTeamCheckList(model.TeamGroupModel, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // isRole 0 gets the ProList view. Any other value, including 1, gets
                // TeamCheckList.
                if (isRole == 0)
                    return View("../Group/TeamCheck/TeamCheckProList", model);
                else
                    return View("../Group/TeamCheck/TeamCheckList", model);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Paging for the same list. It applies the same forced filters without rebuilding
        /// dropdowns, so its filter rules must stay identical to SerachTeamCheck's or later pages
        /// would show different rows.
        /// </summary>
        public ActionResult SerachTeamCheckPage(TeamSearchQModel model,int isRole)
        {
            try
            {
                if (model.TeamGroupModel == null)
                {
                    model.TeamGroupModel = new TeamGroupModel();
                }
                if (isRole == 1) //OP系统
                {
                    model.TeamGroupModel.ProductType = 1; //OP系统
                }
                else//PM角色
                {
                    model.TeamGroupModel.IsProductManage = 1;//PM角色的权限
                }
                model.TeamCheckList = _teamCheckService.GetTeamCheckList(model.TeamGroupModel, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (isRole == 0)
                    return View("../Group/TeamCheck/ViewTeamCheckProList", model);
                else
                    return View("../Group/TeamCheck/ViewTeamCheckLsit", model);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ActionResult SerachTeamCheckByFinance(TeamSearchQModel model,int isRole)
        {
            try
            {
                if (model.TeamGroupModel == null)
                {
                    model.TeamGroupModel = new TeamGroupModel();
                }
                // Overrides any posted approval status with 2, so finance lists are restricted to
                // that state.
                model.TeamGroupModel.ApprovalStatus = 2;
                model.TeamCheckList = _teamCheckService.GetTeamCheckList(model.TeamGroupModel, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Dropdowns are filled only for the full page (isRole 0). The other branch returns
                // the list part alone.
                if (isRole == 0)
                {
                    InitDataProductType();
                    InitDataCheck();
                    InitDataCheckIsRole();
                    return View("../Group/TeamCheck/TeamCheckFinList", model);
                }
                else
                    return View("../Group/TeamCheck/ViewTeamCheckFinList", model);
               
            
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ActionResult SerachTeamCheckWai(TeamSearchQModel model, int? isRole)
        {
            try
            {
                InitDataCheck();
                InitDataCheckIsRole();
                if (model.TeamGroupModel == null)
                {
                    model.TeamGroupModel = new TeamGroupModel();
                }
                // Forces ProductType 5. SerachTeamCheckPageWai forces the same value so paging
                // matches the first page.
                model.TeamGroupModel.ProductType = 5;
                model.TeamCheckList = _teamCheckService.GetTeamCheckList(model.TeamGroupModel, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/TeamCheck/OutTeamCheck", model);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ActionResult SerachTeamCheckPageWai(TeamSearchQModel model, int? isRole)
        {
            try
            {
                if (model.TeamGroupModel == null)
                {
                    model.TeamGroupModel = new TeamGroupModel();
                }
                model.TeamGroupModel.ProductType = 5;
                model.TeamCheckList = _teamCheckService.GetTeamCheckList(model.TeamGroupModel, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/TeamCheck/OutTeamCheckLsit", model);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #region 初始化产品类型
        /// <summary>
        /// Fills ProductType from the ProductType dictionary for the list filters.
        /// </summary>
        private void InitDataProductType()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> productType = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("ProductType");

            productType.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                productType.Add(selectItem);
            }
            ViewData["ProductType"] = productType;
        }

        /// <summary>
        /// ApprovalStatus dropdown for the PM and finance lists. Entries with keys "0" and "4" are
        /// left out, matched as exact strings.
        /// </summary>
        private void InitDataCheckIsRole()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> productType = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("ApprovalStatus");

            productType.Add(selectItem);

            foreach (var ele in pType)
            {
                if (ele.Key != "0" && ele.Key != "4")
                {
                    selectItem = new SelectListItem()
                    {
                        Value = ele.Key,
                        Text = ele.Value
                    };
                    productType.Add(selectItem);
                }
            }
            ViewData["ApprovalStatusList"] = productType;
        }

        /// <summary>
        /// ApprovalStatus dropdown for OP lists with every entry kept. It writes the same ViewData
        /// key as InitDataCheckIsRole, so only one of the two should run per request.
        /// </summary>
        private void InitDataCheckIsOP()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> productType = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("ApprovalStatus");

            productType.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                productType.Add(selectItem);
            }
            ViewData["ApprovalStatusList"] = productType;
        }
        /// <summary>
        /// Fills LineClassList from LineClass and TramStateList from IsGroup. Each list gets its
        /// own placeholder item.
        /// </summary>
        private void InitDataCheck()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xml = new XMLTools(path);

            List<SelectListItem> lineClassList = new List<SelectListItem>();

            SelectListItem selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> lineClass = xml.GetDictionaryList("LineClass");

            lineClassList.Add(selectItem);

            foreach (var ele in lineClass)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                lineClassList.Add(selectItem);
            }
            ViewData["LineClassList"] = lineClassList;

            List<SelectListItem> tramStateList = new List<SelectListItem>();

            selectItem = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            IList<SysDictionary> pType = xml.GetDictionaryList("IsGroup");

            tramStateList.Add(selectItem);

            foreach (var ele in pType)
            {
                selectItem = new SelectListItem()
                {
                    Value = ele.Key,
                    Text = ele.Value
                };
                tramStateList.Add(selectItem);
            }
            ViewData["TramStateList"] = tramStateList;

           
        }

        #endregion
        ///团核算(财务审核)
        public ActionResult ModifyTeamCheckByFinance(string code)
        {
            // Finance review of the sheet. It loads through GetTeamCheckByFinance instead of
            // GetTeamCheck, and, like CheckModifyTeamCheck, logs an OpState 10 record when it
            // creates the accounting.
            try
            {
                InitData();
                InitDateResources();
                TeamCheckQModel model = new TeamCheckQModel();
                model = _teamCheckService.GetTeamCheckByFinance(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);//检查核算是否已做过
                if (model.TeamCheckModel == null)
                {
                    _teamCheckService.AddTeamOperateRecord(new TeamOperateRecordModel()
                    {
                        TeamNum = code,
                        OpState = 10,
                        OperatorContent = "制作单团核算"
                    });
                    _teamCheckService.AddTeamCheck(model);
                    model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);
                }
                model.TeamCheckRemarksList = _teamCheckService.GetTeamCheckRemarks(model.TeamCheckModel.CheckCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/TeamCheck/TeamCheckFinance", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("制作单团核算");
                throw ex;
            }
        }
        ///团核算(财务打印)
        public ActionResult TeamCheckByFinancePrint(string code)
        {
            try
            {
                InitData();
                InitDateResources();
                TeamCheckQModel model = new TeamCheckQModel();
                // Uses the same finance data source as the review page, so the printout matches
                // what finance reviewed.
                model = _teamCheckService.GetTeamCheckByFinance(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);//检查核算是否已做过
                if (model.TeamCheckModel == null)
                {
                    _teamCheckService.AddTeamCheck(model);
                    model.TeamCheckModel = _teamCheckService.ExistTeamCheck(code);
                }
                // UpdatePrint runs after the record is ensured and on every render of the print
                // page, including repeated ones. Remarks are not loaded for printing.
                _teamCheckService.UpdatePrint(code);
                return View("../Group/TeamCheck/TeamCheckFinPrint", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("制作单团核算");
                throw ex;
            }
        }


        public ActionResult DeductionOrder(string teamCode,int type)
        {
            // No try/catch here, so failures are not logged by this action. type is passed
            // straight to GetTeamOrderDetail.
            TeamCheckQModel model = new TeamCheckQModel();
            model.VtOrdersDetailTypeList = _orderDetailService.GetTeamOrderDetail(teamCode,type);
            return View("../Group/TeamCheck/DeductionOrder", model);

        }

        /// <summary>
        /// Excel导出
        /// </summary>
        /// <param name="teamCode">团号</param>
        public void CreateExcelceshi(string teamCode)
        {
            try
            {
                // Builds SpreadsheetML row fragments as strings, substitutes them and scalar
                // values into the ${name} placeholders of FinanceTemplateLast.xml, and streams the
                // result as Finance.xls. Output goes straight to Response, which is why the action
                // returns void.
                TeamCheckQModel qmodel = new TeamCheckQModel();
                //获取先关信息 
                qmodel = _teamCheckService.GetTeamCheckByFinance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qmodel.TeamCheckModel = _teamCheckService.ExistTeamCheck(teamCode);//检查核算是否已做过
                var revenue = "";
                if (qmodel.OrdersList != null)
                {
                    // s numbers the revenue rows from 1 in list order.
                    int s = 0;
                    foreach (var ele in qmodel.OrdersList)
                    {
                        s++;
                        var dealerName ="";

                        // Dealer column: MemberName for sources 1 and 2, DistributorName for 3, 4
                        // and 5, and blank for any other source.
                        if (ele.OrderSource == 1 || ele.OrderSource == 2)  //直客
                        {
                            dealerName = ele.MemberName;
                        }
                        else if (ele.OrderSource == 3 || ele.OrderSource == 4 || ele.OrderSource == 5)
                        {
                            dealerName = ele.DistributorName;
                        }

                        // Rows without a salesperson show fixed placeholder text instead of an
                        // empty cell.
                        var employeeName = ele.EmployeeName.IsNullOrEmpty() ? "无销售员" : ele.EmployeeName;
                        // "{0:f}" formats with two decimals in the current culture. Example:
                        // 1200.5 becomes "1200.50".
                        var totalAccounts = string.Format("{0:f}", ele.TotalAccounts);
                        var AddInvoiceMoney = string.Format("{0:f}", ele.AddInvoiceMoney ?? 0);
                        // Total per order = extra invoice amount (null counts as 0) +
                        // TotalAccounts. Example: 100 + 1200.5 gives "1300.50".
                        var TotalMoney = string.Format("{0:f}", (ele.AddInvoiceMoney ?? 0) + ele.TotalAccounts);
                        var orderSourceName = ele.OrderSourceName.Value;
                        // Row layout: number, source name, eleven empty styled cells to line up
                        // with the template's columns, then dealer, salesperson, people, amounts,
                        // deduction name and deduction amount.
                        revenue = revenue + "<Row ss:AutoFitHeight=\"0\"><Cell ss:StyleID=\"s120\"><Data ss:Type=\"Number\">" + s + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + orderSourceName + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/>";
                        // SecurityElement.Escape turns <, >, &, " and ' into XML entities, so free
                        // text cannot break the SpreadsheetML markup.
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(dealerName) + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(employeeName) + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + ele.PeopleCount + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + totalAccounts + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + AddInvoiceMoney + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + TotalMoney + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(ele.MinusOrderDetailName) + "</Data></Cell>";
                        revenue = revenue + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + ele.MinusMoney + "</Data></Cell></Row>";
                    }
                }
                var revenueTot = "";
                var MinMoney="";
                MinMoney = string.Format("{0:f}", qmodel.TotalMinsMoney);

                // Totals row: its first cell merges across one extra column, and the label cell
                // merges two columns, keeping the values under the revenue columns.
                revenueTot = revenueTot + "<Row ss:AutoFitHeight=\"0\"><Cell ss:MergeAcross=\"1\" ss:StyleID=\"m99314608\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:StyleID=\"s121\"/><Cell ss:MergeAcross=\"1\" ss:StyleID=\"m99314628\"><Data ss:Type=\"String\">合计</Data></Cell>";
                revenueTot = revenueTot + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + qmodel.total_num + "</Data></Cell>";
                revenueTot = revenueTot + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + string.Format("{0:f}", qmodel.TotalInvoice) + "</Data></Cell>";
                revenueTot = revenueTot + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + string.Format("{0:f}", qmodel.TotalInvoiceMoney) + "</Data></Cell>";
                revenueTot = revenueTot + "<Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + string.Format("{0:f}", qmodel.Total) + "</Data></Cell><Cell ss:StyleID=\"s121\"/>";
                revenueTot = revenueTot + " <Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">" + MinMoney + "</Data></Cell></Row>";

                //成本
                var cost = "";
                // j is shared by both cost loops, so numbering continues. Example: three fixed
                // rows and two non-fixed rows are numbered 1 to 5.
                var j = 0;
                if (qmodel.ResourceList != null)
                {
                    foreach (VtResourceCheckModel _model in qmodel.ResourceList)
                    {
                        j++;
                        var ResourcesTypeValue = _model.ResourcesTypeValue == null ? "" : _model.ResourcesTypeValue.Value;
                        var Currency = _model.CurrencyValue == null ? "" : _model.CurrencyValue.Value;
                        // Headcount is adults plus children. Non-fixed rows leave this cell blank.
                        var peopleNum = _model.AdultManNum + _model.ChildNum;
                        // The price is rounded through a "{0:f}" string and parsed back. Example:
                        // 123.456 becomes "123.46" and then 123.46, with a null price counted as
                        // 0.
                        var TotalPrice = _model.TotalPrice == null ? 0 : Convert.ToDecimal(string.Format("{0:f}", _model.TotalPrice));
                        var conversionPriceForeign = TotalPrice.ToString();
                        // Currency 1 blanks the foreign-amount column, so only the converted
                        // amount shows for those rows.
                        if (_model.Currency == 1)//如果是人名币 隐藏折合RMB
                        {
                            conversionPriceForeign = "";
                        }
                        // Converted amount = price × exchange rate, with a null price counted as
                        // 0. Example: 100 × 6.5 gives "650.00".
                        var conversionPrice = string.Format("{0:f}", (_model.TotalPrice ?? 0) * _model.ExchangeRate);
                        cost = cost + "<Row ss:AutoFitHeight=\"0\" ss:Height=\"22.5\">";
                        cost = cost + "<Cell ss:MergeAcross=\"1\" ss:StyleID=\"m99315096\"><Data ss:Type=\"Number\">" + j + "</Data></Cell>";
                        // The last cell opened here is closed on the next line with the type
                        // value. Fixed and non-fixed rows therefore have the same cell count.
                        cost = cost + "<Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\">";
                        cost = cost + "<Data ss:Type=\"String\">" + ResourcesTypeValue + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(_model.SupplierName) + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + Currency + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + string.Format("{0:f}", _model.ExchangeRate) + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + conversionPriceForeign + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + peopleNum + "</Data></Cell>";
                        cost = cost + "<Cell ss:MergeAcross=\"1\" ss:StyleID=\"m99315116\"><Data ss:Type=\"String\">" + conversionPrice + "</Data></Cell></Row>";
                    }
                }
                if (qmodel.TeamResourceList != null)
                {
                    foreach (VtResourceCheckModel _model in qmodel.TeamResourceList)
                    {
                        j++;
                        var ResourcesTypeValue = _model.ResourcesTypeValue == null ? "" : _model.ResourcesTypeValue.Value;
                        var Currency = _model.CurrencyValue == null ? "" : _model.CurrencyValue.Value;
                        var TotalPrice = _model.TotalPrice == null ? 0 : Convert.ToDecimal(string.Format("{0:f}", _model.TotalPrice));
                        var conversionPriceForeign = TotalPrice.ToString();
                        if (_model.Currency == 1)//如果是人名币 隐藏折合RMB
                        {
                            conversionPriceForeign = "";
                        }
                        var conversionPrice = string.Format("{0:f}", (_model.TotalPrice ?? 0) * _model.ExchangeRate);
                        
                        cost = cost + "<Row ss:AutoFitHeight=\"0\" ss:Height=\"22.5\">";
                        cost = cost + "<Cell ss:MergeAcross=\"1\" ss:StyleID=\"m99315096\"><Data ss:Type=\"Number\">" + j + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/><Cell ss:StyleID=\"s155\"/>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + ResourcesTypeValue + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(_model.SupplierName) + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + Currency + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + string.Format("{0:f}", _model.ExchangeRate) + "</Data></Cell>";
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\">" + conversionPriceForeign + "</Data></Cell>";
                        // Empty headcount cell that keeps the non-fixed rows aligned with the
                        // fixed ones.
                        cost = cost + "<Cell ss:StyleID=\"s155\"><Data ss:Type=\"String\"></Data></Cell>";
                        cost = cost + "<Cell ss:MergeAcross=\"1\" ss:StyleID=\"m99315116\"><Data ss:Type=\"String\">" + conversionPrice + "</Data></Cell></Row>";
                    }
                }
                // The template is read from disk on every export. The placeholders are replaced
                // below by literal text matching.
                string strb = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/FinanceTemplateLast.xml"));

               

                StringBuilder strbBuilder = new StringBuilder(strb);

                strbBuilder.Replace("${TramNumTitle}", qmodel.TeamGroupModel.TramNum);
                strbBuilder.Replace("${ProductTitle}", System.Security.SecurityElement.Escape(qmodel.TeamGroupModel.ProductName));
                strbBuilder.Replace("${DepartmentValue}", qmodel.TeamGroupModel.DepartmentValue == null ? "" : qmodel.TeamGroupModel.DepartmentValue.Value);
                // Empty when no accounting record exists. The export never creates one.
                strbBuilder.Replace("${CheckCode}", qmodel.TeamCheckModel == null ? "" : qmodel.TeamCheckModel.CheckCode);

                strbBuilder.Replace("${ProductName}",System.Security.SecurityElement.Escape(qmodel.TeamGroupModel.ProductName));
                strbBuilder.Replace("${TramNum}", qmodel.TeamGroupModel.TramNum);
                strbBuilder.Replace("${LeaveDate}", Convertor.ToDateFormat(qmodel.TeamGroupModel.LeaveDate));
                strbBuilder.Replace("${TravelDays}", qmodel.TeamGroupModel.TravelDays.ToString());
                strbBuilder.Replace("${total_num}", qmodel.total_num.ToString());
                strbBuilder.Replace("${leader_num}", qmodel.leader_num.ToString());

                string leaderNameList = "";
                int i = 0;
                // Separators depend on leader_num: one is added after each name while the position
                // is below leader_num. Example: three leaders with leader_num 3 give "A、B、C".
                foreach (TeamLeaderModel t in qmodel.TeamLeaderList)
                {
                    i = i + 1;
                    leaderNameList = leaderNameList + System.Security.SecurityElement.Escape(t.LeaderName);
                    if (i < qmodel.leader_num && i != 0)
                    {
                        leaderNameList = leaderNameList + "、";
                    }
                }
                strbBuilder.Replace("${LeaderNameList}", leaderNameList);

                strbBuilder.Replace("${TotalAccounts}", string.Format("{0:f}",qmodel.TotalAccounts));
                strbBuilder.Replace("${TotalPaid}", string.Format("{0:f}", qmodel.TotalPaid));
                strbBuilder.Replace("${NoTotalPaid}", string.Format("{0:f}", qmodel.NoTotalPaid));
                strbBuilder.Replace("${user_num}", qmodel.user_num.ToString());
                strbBuilder.Replace("${children_num}", qmodel.children_num.ToString());
                strbBuilder.Replace("${old_num}", qmodel.old_num.ToString());
                strbBuilder.Replace("${TeamTotalAccounts}", string.Format("{0:f}",qmodel.TeamTotalAccounts));
                strbBuilder.Replace("${TeamTotalPaid}", string.Format("{0:f}", qmodel.TeamTotalPaid));
                strbBuilder.Replace("${TeamTotalPayable}", string.Format("{0:f}", qmodel.TeamTotalPayable));
                strbBuilder.Replace("${TeamTotalPocket}", string.Format("{0:f}", qmodel.TeamTotalPocket));
                strbBuilder.Replace("${TeamGross}", string.Format("{0:f}", qmodel.TeamGross));
                // "{0:0%}" multiplies by 100 and shows no decimals. Example: 0.234 gives "23%".
                strbBuilder.Replace("${TotalRateGross}",string.Format("{0:0%}", qmodel.TotalRateGross));
                strbBuilder.Replace("${PeopleRateGross}", string.Format("{0:f}", qmodel.PeopleRateGross));

                // These placeholders receive the row fragments built above, inserted as raw
                // markup.
                strbBuilder.Replace("${revenue}", revenue);
                strbBuilder.Replace("${revenueTotal}", revenueTot);
                strbBuilder.Replace("${cost}", cost);
                // Unlike CheckCode above, this reads CreatedDate without a null check.
                strbBuilder.Replace("${MakeDate}", Convertor.ToDateFormat(qmodel.TeamCheckModel.CreatedDate));
                strbBuilder.Replace("${CreatedByName}", System.Security.SecurityElement.Escape(qmodel.TeamCheckModel.CreatedByName));
                strbBuilder.Replace("${CheckName}", System.Security.SecurityElement.Escape(qmodel.TeamGroupModel.CheckName));
                strbBuilder.Replace("${BuiltDate}", Convertor.ToDateFormat(qmodel.TeamGroupModel.ClusteringOperDate));

                
                // Hands the filled template to ResponseExcel, which writes it out and ends the
                // request.
                ResponseExcel("Finance.xls", strbBuilder);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP：查询团信息");
                throw;
            }
        }

        /// <summary>
        /// 输出Excel流
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="strb"></param>
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            // Static, but it works on HttpContext.Current, so it must run on the thread of the
            // request being answered.
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            // Clear drops anything already buffered, so only the spreadsheet reaches the client.
            context.Response.Clear();
            context.Response.Buffer = true;
            context.Response.Charset = "UTF-8";
            // The attachment disposition makes browsers download the body under fileName instead
            // of showing it.
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            // The body is SpreadsheetML text sent with an Excel content type and the .xls name
            // given by the caller.
            context.Response.ContentType = "application/ms-excel";
            context.Response.Write(strb.ToString());
            // Response.End finishes the request right after the write, so no MVC result is
            // rendered afterwards.
            context.Response.End();
        }

        public ActionResult GetOrdersDetail(string code)
        {
            VTOrdersDetailService service = new VTOrdersDetailService();

            // Order detail lines for one order code, loaded through a service instance created for
            // this call.
            TeamCheckQModel qModel = new TeamCheckQModel() { VtOrdersDetailList = service.GetVtOrdersDetailList(code) };
            return View("../Group/TeamCheck/Orders/OrdersDetail", qModel);
        }

        public ActionResult GetOrders(string teamCode,string distributorCode,int? orderSource)
        {
            // Orders of a team filtered by distributor and, when provided, order source.
            TeamCheckQModel qModel = new TeamCheckQModel() { OrdersModelList = _teamCheckService.GetOrdersListBySupplier(teamCode, distributorCode, orderSource, Server.MapPath("~/XMLDocument/Dictionary.xml")) };
            return View("../Group/TeamCheck/Orders/Orders", qModel);
        }


        public ActionResult OutPayModify(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode)
        {
            try
            {
               
                // Outsourced request form. It loads the requests and ticket checks like
                // ModifyResourceTicket but computes no totals.
                InitDateResourceBalance();
                HotResourcesModel model = _teamCheckService.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel qModel = new TeamCheckQModel();
                if (model != null)
                {
                    qModel.VtResourceCheckModel = new VtResourceCheckModel()
                    {
                        TeamNum = teamCode,
                        ResourcesCode = model.ResourcesCode,
                        ResourcesName = model.ResourcesName,
                        SupplierName = model.SupplierName,
                        SupplierCode = model.Supplier,
                        ResourceCheckCode = resourceCheckCode
                    };
                    // Queried with the passed check code. OutPaySave reloads this form with an
                    // empty one.
                    qModel.ResourceBalanceList = _teamCheckService.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                    qModel.ResourceListTicket = _teamCheckService.GetResourceCheckTicketModelByOrder(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode);
                    if (qModel.ResourceBalance == null)
                    {
                        qModel.ResourceBalance = new VtResourceBalanceModel();
                    }
                    qModel.ResourceBalance.ExchangeRate = model.Exchange_rate;
                }
                return View("../Group/TeamCheck/AddPayOutResource", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("申请请款");
                throw ex;
            }
        }

        public ActionResult OutPaySave(TeamCheckQModel qModel)
        {
            try
            {
                // Saved with isTicket 0 through OutResourceBalance, a separate service method from
                // AddResourceBalance.
                qModel.ResourceBalance.isTicket = 0;
                _teamCheckService.OutResourceBalance(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Re-renders the form for the same team and resource so the new request shows in
                // the list.
                return OutPayModify(qModel.ResourceBalance.TeamNum, qModel.ResourceBalance.ResourceCode,
                                            qModel.ResourceBalance.TotalPrice, qModel.ResourceBalance.TotalPocket, "");
            }
            catch (Exception ex)
            {
                ex.WriteLog("外购请款申请请款");
                throw ex;
            }
        }
    }
}
