/*
 * Serves the vacation booking pages for three buyer flows: a logged-in member (session key
 * OnLineMember), a distributor (session key OnLineDistributor) and a points-shop variant of the
 * distributor flow. Each flow follows the same path: a search page lists products, a detail page
 * loads one product by line_id with recommended products, Tour and GetOneTour supply the price
 * calendar, a check page rebuilds the order from query-string fields, and an Add...Order action
 * saves it and returns the service's result string as JSON. The two services are created in the
 * constructor and shared by every action. Dictionary.xml supplies dropdown lists and
 * departure-city labels, and PinYin.XML's path is handed to the booking service on every save.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Data.SqlClient;
using BELTETRA.Core.Tools;
using BELTETRA.Model.Member;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Common;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.NewModels.Model.Comm;
using BELTETRA.NewModels.QModel;

namespace BELTETRA.Web.Vacation.Controllers
{
    /// <summary>
    /// 预订系统控制器
    /// </summary>
    public class BookingController : Controller
    {

        /// <summary>
        /// Handles every read in this controller: product lookup, search, price calendar,
        /// passengers, distributors and employees. It is built in the constructor, so actions never
        /// check it for null.
        /// </summary>
        public ProductSearchManagerService _service;
        /// <summary>
        /// Used only by the four order-saving actions. Each of them passes the server path of
        /// PinYin.XML and reads the outcome from an out string.
        /// </summary>
        public ProductBookingManagerService _bookingService;
        
        /// <summary>
        /// Holds what HotQuotaService.IsPrompt returned after the latest order save on this
        /// instance. It starts at 1 and is overwritten by each Add...Order action. MVC builds a
        /// controller per request by default, so the value does not carry over between requests.
        /// </summary>
        int IsPrompt = 1;
        public BookingController()
        {
            _service = new ProductSearchManagerService();
            _bookingService = new ProductBookingManagerService();
        }

        /// <summary>
        /// 初始化数据字典
        /// </summary>
        private void InitData()
        {
            // Fills four ViewData dropdown lists that the search views bind to. Each list starts
            // with a blank-valued placeholder, so an unselected dropdown posts an empty string.
            // Three lists come from named sections of Dictionary.xml and the topic list comes from
            // HotInformationMotifService.
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");//xml文档路径.
            
            var xmlobj = new XMLTools(xmlPath);
            List<SelectListItem> DepartcityList = new List<SelectListItem>();
            // The placeholder object is added first. listItem is then reassigned to a new
            // SelectListItem for each entry, so no two list entries share an instance.
            SelectListItem listItem = new SelectListItem();
            listItem.Value = "";
            listItem.Text = "--请选择--";
            var departcities = xmlobj.GetDictionaryList("Departcity");
            DepartcityList.Add(listItem);
            // Each dictionary entry's Key becomes the option value and its Value becomes the
            // displayed text.
            foreach (var item in departcities)
            {
                listItem = new SelectListItem();
                listItem.Value = item.Key;
                listItem.Text = item.Value;
                DepartcityList.Add(listItem);
            }
            ViewData["DepartcityList"] = DepartcityList;

            List<SelectListItem> productTypeList = new List<SelectListItem>();
            var productTypelist = xmlobj.GetDictionaryList("ProductType");
            productTypeList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            foreach (var item in productTypelist)
            {
                listItem = new SelectListItem();
                listItem.Value = item.Key;
                listItem.Text = item.Value;
                productTypeList.Add(listItem);
            }
            ViewData["ProductTypeList"] = productTypeList;

            List<SelectListItem> topicsTagsList = new List<SelectListItem>();
            // Topic tags use TagName as both value and text, so a selected topic posts the tag
            // name itself rather than a code.
            var motifList = new HotInformationMotifService().GetMotifModelsIsProducts();
            topicsTagsList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            foreach (var item in motifList)
            {
                listItem = new SelectListItem();
                listItem.Value = item.TagName;
                listItem.Text = item.TagName;
                topicsTagsList.Add(listItem);
            }
            ViewData["TopicsTagsList"] = topicsTagsList;

            List<SelectListItem> lineClassList = new List<SelectListItem>();
            var lineClassModel = xmlobj.GetDictionaryList("LineClass");
            lineClassList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            foreach (var item in lineClassModel)
            {
                listItem = new SelectListItem();
                listItem.Value = item.Key;
                listItem.Text = item.Value;
                lineClassList.Add(listItem);
            }
            ViewData["LineClassList"] = lineClassList;
        }


        #region 非鉴权预订

        /// <summary>
        /// 旅游超市页面
        /// </summary>
        /// <param name="qModel">搜索输入信息</param>
        /// <returns></returns>
        public ActionResult DetailTravel( OrderBookingQModel qModel)
        {
            try
            {
                // Without a line_id there is no product to look up, so the Error view is returned
                // before any service call is made.
                if (string.IsNullOrEmpty(qModel.line_id))
                    return View("Error");
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // The channel type is set on the query model before the lookup because
                // GetHotInformationByCode receives the whole model, including this value.
                qModel.ChannelsType = 1;
                VtOrdersModel vm = new VtOrdersModel();
                // Requires a member in session. If OnLineMember is missing, the cast yields null
                // and reading MemberId throws, which the catch below turns into the Error view.
                vm.MemberId = ((MemberModel)Session["OnLineMember"]).MemberId;
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                // Translates the stored departure-city key into display text from the Departcity
                // dictionary section. This must run after HotInformation is loaded; if the lookup
                // returned null, this line throws and the catch handles it.
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                // Attaches the member's existing orders so they can be shown with the product.
                qModel.OrderModels = _service.GetMemberOrderByMemberId(vm);
                //推荐产品
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 1, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);
                return View(qModel);
            }
            catch (Exception ex)
            {
                // Any failure is logged through the WriteLog extension and the user gets the
                // shared Error view instead of a half-filled page.
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 游客B2B旅游超市页面
        /// </summary>
        /// <param name="qModel">搜索输入信息</param>
        /// <returns></returns>
        public ActionResult DetailCustomerTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                    return View("Error");

                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Follows the same flow as DetailTravel but uses channel type 2 and reads nothing
                // from the session, so no member is needed and no order list is loaded.
                qModel.ChannelsType = 2;
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 2, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);

                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }



        /// <summary>
        ///  游客B2B查询某月的产品报价列表
        /// </summary>
        ///  游客直客和企业B2B都是通过该方法来获取价格列表

        public ActionResult Tour(string date, string productCode, int channelsType)
        {
            // Builds the one-month price calendar. A single NewDateCollection holds the shown
            // month plus the year and month of its neighbours, and GetPriceByDate fills in prices
            // for the given channel and product.
            List<NewDateCollection> list = new List<NewDateCollection>();
            DateBuild pd = new DateBuild();
            // Convert.ToDateTime parses date using the server culture. Text it cannot parse throws
            // FormatException, and this action has no catch.
            DateTime curr_tm = Convert.ToDateTime(date);

            NewDateCollection dt = new NewDateCollection();

            // Each neighbour's year comes from AddMonths rather than Year plus or minus 1, so year
            // boundaries come out right. For a date in January, LastMonth is 12 and LastYear is
            // Year minus 1, while NextYear equals Year.
            dt.LastYear = curr_tm.AddMonths(-1).Year;
            dt.Year = curr_tm.AddMonths(0).Year;
            dt.NextYear = curr_tm.AddMonths(1).Year;

            dt.LastMonth = curr_tm.AddMonths(-1).Month;
            dt.Month = curr_tm.AddMonths(0).Month;
            dt.NextMonth = curr_tm.AddMonths(1).Month;
            // GetMonth builds the day list for the shown month; AddMonths(0) returns the same date
            // unchanged.
            dt.list = pd.GetMonth(curr_tm.AddMonths(0));

            list.Add(dt);
            // The list the service returns replaces the local one before it goes into the view
            // model.
            list = _service.GetPriceByDate(list, channelsType, productCode);
            OrderBookingQModel orderBookingQModel = new OrderBookingQModel();
            // line_id and ChannelsType are copied in so the calendar view knows which product and
            // channel it was built for.
            orderBookingQModel.line_id = productCode;
            orderBookingQModel.ChannelsType = channelsType;
            orderBookingQModel.DateList = list;
            return View(orderBookingQModel);
        }

        /// <summary>
        /// 查询某一天的价格
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public ActionResult GetOneTour(string date, string productCode, int channelsType)
        {
            // Returns one day's quota as JSON, or a JSON null when the service finds none.
            // PlanDate is a yyyy-MM-dd string copy of Dates and is set only when a quota exists.
            // No JsonRequestBehavior is given, so MVC returns this result only to non-GET
            // requests, and the same holds for every Json result in this controller.
            HotQuotaModel quota = _service.GetOneTour(date, productCode, channelsType);
            if (quota != null) quota.PlanDate = quota.Dates.ToString("yyyy-MM-dd");


            return Json(quota);
        }

        /// <summary>
        /// B2B查询某一天的价格
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public ActionResult GetOneTourB2B(string date, string productCode, int channelsType)
        {
            // The body is the same as GetOneTour; channelsType alone decides which prices come
            // back.
            HotQuotaModel quota = _service.GetOneTour(date, productCode, channelsType);
            if (quota != null)
            {
                quota.PlanDate = quota.Dates.ToString("yyyy-MM-dd");
            }

            return Json(quota);
        }


        /// <summary>
        /// 继续预订
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="orderscode"></param>
        /// <returns></returns>
        public ActionResult ContinueBooking(string mobile, string orderscode)
        {
            // Passes mobile and orderscode to the view unchanged; nothing is looked up or checked
            // here.
            ViewData["Mobile"] = mobile;
            ViewData["OrdersCode"] = orderscode;
            return View();
        }

        /// <summary>
        /// 预约成功并获取订单号
        /// </summary>
        public ActionResult BookingOrderSuccess()
        {

            // All input comes from the query string. orderType decides where extra data is taken
            // from, and orderCode is passed through as the order number to show.
            string orderType = Request.QueryString["orderType"];
            OrderBookingQModel qModel = new OrderBookingQModel();
            qModel.orderSuccessCode = Request.QueryString["orderCode"];
            // Type "1" takes the member from the session, and types "2" and "4" take
            // DistributorCode from the query string. Any other type uses neither source.
            if (orderType == "1")
            {
                qModel.MemberModel = (MemberModel)Session["OnLineMember"];
            }
            if (orderType == "2" || orderType == "4")
            {
                qModel.DistributorCode = Request.QueryString["DistributorCode"];
            }
            // Guarantees the view a non-null MemberModel. For any type other than 1, or type 1
            // with no session member, an empty MemberModel is used.
            if (qModel.MemberModel == null)
            {
                MemberModel memberModel = new MemberModel();

                qModel.MemberModel = memberModel;
            }
            // Convert.ToInt32 turns a missing orderType into 0 and throws FormatException on
            // non-numeric text. There is no catch in this action.
            qModel.orderType = Convert.ToInt32(orderType);
            return View(qModel);
        }
        #endregion

        #region 预订业务
        /// <summary>
        /// 旅游预订
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchResult(TravelSearchQModel qModel)
        {
            try
            {
                // The dropdown lists must be in ViewData before either the full view or the
                // partial view renders.
                InitData();
                // Defaults for a request with no criteria: departure-city key SH, and sort and
                // filter codes of "0", so GetInfoByCondition always receives non-null criteria.
                if (qModel.HotInformation == null)
                    qModel.HotInformation = new HotInformationModel() { Departcity = "SH" };
                if (qModel.TravelSort == null)
                    qModel.TravelSort = "0";
                if (qModel.TravelWhat == null)
                    qModel.TravelWhat = "0";

                // A new model carries only the criteria and the results to the view; any other
                // posted fields are not passed on. Results are fetched for the requested page at
                // 10 per page, channel type 1, using the dictionary file for labels.
                TravelSearchQModel qModels = new TravelSearchQModel()
                {
                    HotInformation = qModel.HotInformation,
                    TravelWhat = qModel.TravelWhat,
                    TravelSort = qModel.TravelSort,
                    HotInformationList = _service.GetInfoByCondition(qModel.HotInformation, qModel.PagedSetting.PagedIndex, 10, qModel.TravelSort, qModel.TravelWhat,1,Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                // Ajax requests receive only the TravelResult partial view; a normal request gets
                // the full page.
                if (Request.IsAjaxRequest())
                    return PartialView("TravelResult", qModels);
                return View(qModels);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        

        /// <summary>
        /// 插入订单信息
        /// </summary>
        /// <returns></returns>
        public ActionResult AddMemberOrder(OrderBookingQModel qModel)
        {
            // result is the outcome string the booking service writes through its out parameter.
            // The client receives it as JSON on both the success path and the failure path.
            string result = string.Empty;

            try
            {
                // The session member is attached to the order before saving, so the booking
                // service gets it as part of qModel.
                qModel.MemberModel = (MemberModel)Session["OnLineMember"];
                _bookingService.AddMemberOrder(qModel, Server.MapPath("~/XMLDocument/PinYin.XML"), out result);

                // The quota prompt is checked only after the save, for this product, channel 1 and
                // the departure date. If out_date does not parse, the catch runs even though the
                // order has already been saved.
                IsPrompt = new HotQuotaService().IsPrompt(qModel.line_id, 1, Convert.ToDateTime(qModel.out_date));
                if (IsPrompt == 0)
                {
                }



                return Json(result);
            }
            catch (Exception ex)
            {
                // On failure the error is logged under the order-insert label. The client still
                // gets result as it stood, which is empty unless the booking service had already
                // written to it before throwing.
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json(result);
            }

        }


        /// <summary>
        /// 详细信息提示
        /// </summary>
        /// <returns></returns>
        public ActionResult Information(string id)
        {
            // Shows one product's details for channel type 1. Unlike the detail actions there is
            // no try/catch, so a failed lookup is not turned into the Error view.
            if (string.IsNullOrEmpty(id))
                return View("Error");
            OrderBookingQModel orderBookingQModel = new OrderBookingQModel();
            orderBookingQModel.line_id = id;
            orderBookingQModel.ChannelsType = 1;
            TravelSearchQModel qModels = new TravelSearchQModel()
            {
                HotInformation = _service.GetHotInformationByCode(orderBookingQModel)
            };
            return View(qModels);
        }

        /// <summary>
        /// 获取乘客
        /// </summary>
        /// <returns></returns>
        public ActionResult GetMembertraveller(string id)
        {
            // The requested account id is used only when it equals the AccountId of the member in
            // session. For any other id, or when no member is in session, AccountId stays null
            // before passengers are requested.
            PassengerModel passengerModel = new PassengerModel();
            passengerModel.AccountId = id == (Session["OnLineMember"] as MemberModel)?.AccountId ? id : null;
            List<PassengerModel> list = _service.GetMemberPassengers(passengerModel);
            List<PassengerComm> listmodel = new List<PassengerComm>();
            // Each passenger is copied into a PassengerComm so the JSON carries Birthday as a
            // yyyy-MM-dd string rather than the stored value.
            foreach (PassengerModel model in list)
            {
                PassengerComm mode = new PassengerComm();
                mode.AccountId = model.AccountId;
                mode.Address = model.Address;
                // Birthday goes through Convert.ToDateTime first, so it must be a value that
                // method accepts. A null becomes DateTime.MinValue and is sent as 0001-01-01.
                mode.Birthday = Convert.ToDateTime(model.Birthday).ToString("yyyy-MM-dd");
                mode.Email = model.Email;
                mode.HuZhaoCard = model.HuZhaoCard;
                mode.Id = model.Id;
                mode.IDCard = model.IDCard;
                mode.CertifyType = model.CertifyType;
                mode.CertifyNo = model.CertifyNo;
                mode.Mobile = model.Mobile;
                mode.Name = model.Name;
                mode.PinYinName = model.PinYinName;
                mode.Sex = model.Sex;
                mode.Tel = model.Tel;
                listmodel.Add(mode);
            }
            return Json(listmodel);
        }


        /// <summary>
        /// 非鉴权预订详情页面
        /// </summary>
        /// <param name="qModel">搜索输入信息</param>
        /// <returns></returns>
        public ActionResult MemberDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                // Same entry check and session requirement as DetailTravel. This page also adds
                // the member's points, level and travel-card balance, but not the member's order
                // list.
                if (string.IsNullOrEmpty(qModel.line_id))
                    return View("Error");
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qModel.ChannelsType = 1;
                VtOrdersModel vm = new VtOrdersModel();
                vm.MemberId = ((MemberModel)Session["OnLineMember"]).MemberId;
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 1, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays); //推荐产品
                // For product type 3, the payment type is forced to 1 before the view renders;
                // CustomerDetailTravel applies the same override.
                if (qModel.HotInformation.ProductType == 3)
                    qModel.HotInformation.PaymentType = 1;

                // vm.MemberId.Value throws if the session member has no MemberId, and like any
                // failure here that ends in the Error view.
                BELTETRA.Model.Member.AccountModel account = new VacationMemberService().GetMemberAccount(vm.MemberId.Value);
                qModel.MemberPoints = account.Points;
                qModel.MemberLevel = account.LevelId;
                qModel.TravelCardBalance = account.TravelCardBalance;

                // The product's attention counter is updated only after every lookup above has
                // succeeded, because an earlier exception jumps straight to the catch.
                new ProductBaseInfoService().updateProductAttention(qModel.line_id);
                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }


        /// <summary>
        /// 预约信息检查页面
        /// </summary>
        /// <returns></returns>
        public ActionResult BookingOrderCheck()
        {
            // Rebuilds the whole order from query-string fields for a confirmation page; nothing
            // is saved here. The product is reloaded from line_id so stored product data is shown,
            // while counts, prices and traveller lists are taken as the client sent them.
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            string line_id = Request.QueryString["line_id"];
            string user_num = Request.QueryString["user_num"];
            string children_num = Request.QueryString["children_num"];
            string old_num = Request.QueryString["old_num"];
            string out_date = Request.QueryString["out_date"];

            string insurance = Request.QueryString["insurance"];

            string PayType = Request.QueryString["PayType"];//支付方式
            string IsSum = Request.QueryString["IsSum"];//是否全款
            string DistributionInfo = Request.QueryString["DistributionInfo"];//分销商集合（直接分销的时候传入1,110|1，100）

            string InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票 抬头和内容；
            string Remark = Request.QueryString["Remark"];//备注信息
            string tourist_info = Request.QueryString["tourist_info"];//成人详情
            string visitor_info = Request.QueryString["visitor_info"];//小孩详情
            string PriceInfo = Request.QueryString["PriceInfo"];//产品价格 （牵涉到儿童是否上床的问题，以及儿童产品价格）
            string usePoints = Request.QueryString["usePoints"];//使用积分
            string Ucardamount = Request.QueryString["userTravelCardBalance"];//旅游卡
            string Tcardamount = Request.QueryString["travelCardBanlance"];//旅游卡余额
            string IsBpoints = Request.QueryString["IsBpoints"];//是否可以使用积分
            string InvoiceInformation = Request.QueryString["InvoiceInformation"];//发票 抬头和内容；
            string IsChoseInvoice = Request.QueryString["IsChoseInvoice"];//是否开发票
            string totalInsurancePrice = Request.QueryString["totalInsurancePrice"];//保险费用
            string FightRoom = Request.QueryString["FightRoom"];//大床数量
            OrderBookingQModel model = new OrderBookingQModel();
            model.HotInformation = _service.GetHotInformationModelByCode(line_id);
            model.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", model.HotInformation.Departcity);
            model.line_id = line_id;
            model.user_num = user_num.ToInt();
            model.children_num = children_num.ToInt();
            model.old_num = old_num.ToInt();
            model.out_date = out_date;
            model.insurance = insurance;
            model.PayType = PayType.ToInt();
            model.IsSum = IsSum.ToInt();
            model.DistributionInfo = DistributionInfo;

            model.InvoiceInfo = InvoiceInfo;
            model.Remark = Remark;
            model.tourist_info = tourist_info;
            model.visitor_info = visitor_info;
            model.PriceInfo = PriceInfo;
            model.IsBpoints = IsBpoints;
            // Int32.Parse throws on a missing or non-numeric usePoints, so this page needs that
            // field. There is no catch in this action.
            model.UseMemberPoints = Int32.Parse(usePoints);
            // The total is the fourth '|'-separated field of PriceInfo, so PriceInfo needs at
            // least four fields. It is rounded to 2 places with the default banker's rounding:
            // 1234.565 gives 1234.56 and 1234.567 gives 1234.57.
            model.TotalPrice = Math.Round(Convert.ToDecimal(PriceInfo.Split('|')[3]), 2);
            // Convert.ToDecimal returns 0 for a missing card amount but throws on text it cannot
            // parse. The same applies to the insurance total below.
            model.UseTravelCardBance = Convert.ToDecimal(Ucardamount);
            model.TravelCardBalance = Convert.ToDecimal(Tcardamount);
            model.InvoiceInformation = InvoiceInformation;
            model.IsInvoice = IsChoseInvoice;
            model.TotalInsurancePrice = Convert.ToDecimal(totalInsurancePrice);

            // -1 marks that no FightRoom count was sent; any non-empty value must parse as an
            // integer.
            model.FightRoom = -1;
            if (FightRoom != null && FightRoom != "")
            {
                model.FightRoom = Convert.ToInt32(FightRoom);
            }
            // Counts single rooms in visitor_info. Entries are split on ';' and fields on ','; an
            // entry whose seventh field converts to 1 adds one. For "a,b,c,d,e,f,1;a,b,c,d,e,f,0;"
            // the trailing empty entry is skipped and the count is 1. visitor_info must be
            // present, and every non-empty entry needs at least seven fields.
            int singleRoomNum = 0;
            foreach (string item in model.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (item.Split(',')[6].ToInt() == 1)
                    {
                        singleRoomNum += 1;
                    }
                }
            }
            model.SingleRoomNum = singleRoomNum;

            return View(model);
        }

        /// <summary>
        /// 获取旅游卡余额
        /// </summary>
        /// <returns></returns>
        public ActionResult GetTravelCardBalance()
        {
            // Reads the balance from the stored account at request time, so the client gets the
            // current value rather than the one rendered with the detail page. A member must be in
            // session.
            BELTETRA.Model.Member.AccountModel account = new VacationMemberService().GetMemberAccount(((MemberModel)Session["OnLineMember"]).MemberId);
            return Json(account.TravelCardBalance);
        }
        #endregion


        #region 游客B2B业务
        /// <summary>
        ///旅游超市页面
        /// </summary>
        /// <param name="qModel">搜索输入信息</param>
        /// <returns></returns>
        public ActionResult SearchCustomerResult(TravelSearchQModel qModel)
        {
            try
            {
                // Same steps as SearchResult, but with channel type 2 and the TravelCustomerResult
                // partial for Ajax requests.
                InitData();
                if (qModel.HotInformation == null)
                    qModel.HotInformation = new HotInformationModel() { Departcity = "SH" };
                if (qModel.TravelSort == null)
                    qModel.TravelSort = "0";
                if (qModel.TravelWhat == null)
                    qModel.TravelWhat = "0";

                // Page size is fixed at 10 here as well, and only HotInformation, TravelWhat and
                // TravelSort are carried over from the request.
                TravelSearchQModel qModels = new TravelSearchQModel()
                {
                    HotInformation = qModel.HotInformation,
                    TravelWhat = qModel.TravelWhat,
                    TravelSort = qModel.TravelSort,
                    HotInformationList = _service.GetInfoByCondition(qModel.HotInformation, qModel.PagedSetting.PagedIndex, 10, qModel.TravelSort, qModel.TravelWhat ,2,Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                if (Request.IsAjaxRequest())
                    return PartialView("TravelCustomerResult", qModels);
                return View(qModels);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 游客B2B旅游详情页面
        /// </summary>
        /// <param name="qModel">搜索输入信息</param>
        /// <returns></returns>
        public ActionResult IndustryDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                    return View("Error");

                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Channel type 2, with the distributor taken from the session. A missing
                // distributor only leaves DistributorsModel null, because no member field is read.
                qModel.ChannelsType = 2;
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 2, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);
                // Unlike DetailCustomerTravel, this page also updates the product's attention
                // counter.
                new ProductBaseInfoService().updateProductAttention(qModel.line_id);

                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }



        /// <summary>
        /// 游客B2B详情页面
        /// </summary>
        /// <param name="id">产品编码</param>
        /// <returns></returns>
        public ActionResult InformationCustomer(string id)
        {
            try
            {
                if (string.IsNullOrEmpty(id))
                    return View("Error");
                // Channel type 2 version of Information. It renders the same Information view and,
                // unlike Information, logs failures and shows the Error view.
                OrderBookingQModel orderBookingQModel = new OrderBookingQModel();
                orderBookingQModel.line_id = id;
                orderBookingQModel.ChannelsType = 2;
                TravelSearchQModel qModels = new TravelSearchQModel()
                {
                    HotInformation = _service.GetHotInformationByCode(orderBookingQModel)
                };

                return View("Information", qModels);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 插入订单信息(游客B2B业务)
        /// </summary>
        /// <returns></returns>
        public ActionResult AddCustomerOrder(OrderBookingQModel qModel)
        {


            string result = string.Empty;
            try
            {
                // The distributor from the session is attached instead of a member. As in
                // AddMemberOrder, the quota prompt check runs after the save, here for channel 2.
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                _bookingService.AddCustomerOrder(qModel, Server.MapPath("~/XMLDocument/PinYin.XML"), out result);
                IsPrompt = new HotQuotaService().IsPrompt(qModel.line_id, 2, Convert.ToDateTime(qModel.out_date));
                if (IsPrompt == 0)
                {
                }

                return Json(result);
            }
            catch (Exception ex)
            {
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json(result);
            }
        }




        /// <summary>
        /// B2B预约信息检查页面
        /// </summary>
        /// <returns></returns>
        public ActionResult IBookingOrderCheck()
        {
            // Same reconstruction as BookingOrderCheck for the distributor flow. It carries
            // DistributorCode instead of the points and travel-card fields, so usePoints is not
            // required here.
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            string line_id = Request.QueryString["line_id"];
            string user_num = Request.QueryString["user_num"];
            string children_num = Request.QueryString["children_num"];
            string old_num = Request.QueryString["old_num"];
            string out_date = Request.QueryString["out_date"];

            string insurance = Request.QueryString["insurance"];

            string PayType = Request.QueryString["PayType"];//支付方式
            string IsSum = Request.QueryString["IsSum"];//是否全款
            string DistributionInfo = Request.QueryString["DistributionInfo"];//分销商集合（直接分销的时候传入1,110|1，100）

            string InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票 抬头和内容
            string Remark = Request.QueryString["Remark"];//备注信息
            string tourist_info = Request.QueryString["tourist_info"];//成人详情
            string visitor_info = Request.QueryString["visitor_info"];//小孩详情
            string PriceInfo = Request.QueryString["PriceInfo"];//产品价格 （牵涉到儿童是否上床的问题，以及儿童产品价格）
            string DistributorCode = Request.QueryString["DistributorCode"];//分销商代码
            string InvoiceInformation = Request.QueryString["InvoiceInformation"];//发票 抬头和内容；
            string IsChoseInvoice = Request.QueryString["IsChoseInvoice"];//是否开发票
            string totalInsurancePrice = Request.QueryString["totalInsurancePrice"];//保险费用
            string FightRoom = Request.QueryString["FightRoom"];//大床数量
            OrderBookingQModel model = new OrderBookingQModel();
            model.HotInformation = _service.GetHotInformationModelByCode(line_id);
            model.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", model.HotInformation.Departcity);
            model.line_id = line_id;
            model.user_num = user_num.ToInt();
            model.children_num = children_num.ToInt();
            model.old_num = old_num.ToInt();
            model.out_date = out_date;
            model.insurance = insurance;
            model.PayType = PayType.ToInt();
            model.IsSum = IsSum.ToInt();
            model.DistributionInfo = DistributionInfo;

            model.InvoiceInfo = InvoiceInfo;
            model.Remark = Remark;
            model.tourist_info = tourist_info;
            model.visitor_info = visitor_info;
            model.PriceInfo = PriceInfo;
            model.DistributorCode = DistributorCode;
            model.InvoiceInformation = InvoiceInformation;
            model.IsInvoice = IsChoseInvoice;
            model.TotalInsurancePrice = Convert.ToDecimal(totalInsurancePrice);
            // PriceInfo must be present with at least four '|'-separated fields, with the same
            // rounding as in BookingOrderCheck.
            model.TotalPrice = Math.Round(Convert.ToDecimal(PriceInfo.Split('|')[3]), 2);//计算得出出总金额
            model.FightRoom = -1;
            if (FightRoom != null && FightRoom != "")
            {
                model.FightRoom = Convert.ToInt32(FightRoom);
            }
            // Same single-room count as BookingOrderCheck: visitor_info is required and each
            // non-empty entry needs seven comma-separated fields.
            int singleRoomNum = 0;
            foreach (string item in model.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (item.Split(',')[6].ToInt() == 1)
                    {
                        singleRoomNum += 1;
                    }
                }
            }
            model.SingleRoomNum = singleRoomNum;

            return View(model);
        }

        /// <summary>
        /// 产品提示打开地址
        /// </summary>
        /// <returns></returns>
        public ActionResult ProductResult(TravelSearchQModel qModel)
        {
            try
            {
                // Identical to SearchResult with channel type 1; the only difference is the
                // partial rendered for Ajax requests, ProductTravelResult.
                InitData();
                if (qModel.HotInformation == null)
                    qModel.HotInformation = new HotInformationModel() { Departcity = "SH" };
                if (qModel.TravelSort == null)
                    qModel.TravelSort = "0";
                if (qModel.TravelWhat == null)
                    qModel.TravelWhat = "0";

                TravelSearchQModel qModels = new TravelSearchQModel()
                {
                    HotInformation = qModel.HotInformation,
                    TravelWhat = qModel.TravelWhat,
                    TravelSort = qModel.TravelSort,
                    HotInformationList = _service.GetInfoByCondition(qModel.HotInformation, qModel.PagedSetting.PagedIndex, 10, qModel.TravelSort, qModel.TravelWhat ,1, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                if (Request.IsAjaxRequest())
                    return PartialView("ProductTravelResult", qModels);
                return View(qModels);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 旅游B2B预订
        /// </summary>
        /// <returns></returns>
        public ActionResult CustomerDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                    return View("Error");

                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // A distributor page that still uses channel type 1 and the channel-1
                // recommendation list, with the session distributor attached. It applies the same
                // product type 3 payment override as MemberDetailTravel.
                qModel.ChannelsType = 1;
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                if (qModel.HotInformation.ProductType == 3)
                    qModel.HotInformation.PaymentType = 1;
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 1, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays); //推荐产品
                new ProductBaseInfoService().updateProductAttention(qModel.line_id);

                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }


        /// <summary>
        /// 预约信息检查页面
        /// </summary>
        /// <returns></returns>
        public ActionResult CBookingOrderCheck()
        {
            // Check page for a large-customer order. It passes BigCustomerInfo through unchanged;
            // that is the string AddBigCustomerOrder later splits into name, code and pay type.
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            string line_id = Request.QueryString["line_id"];
            string user_num = Request.QueryString["user_num"];
            string children_num = Request.QueryString["children_num"];
            string old_num = Request.QueryString["old_num"];
            string out_date = Request.QueryString["out_date"];

            string insurance = Request.QueryString["insurance"];

            string PayType = Request.QueryString["PayType"];//支付方式
            string IsSum = Request.QueryString["IsSum"];//是否全款
            string DistributionInfo = Request.QueryString["DistributionInfo"];//分销商集合（直接分销的时候传入1,110|1，100）

            string InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票 抬头和内容
            string Remark = Request.QueryString["Remark"];//备注信息
            string tourist_info = Request.QueryString["tourist_info"];//成人详情
            string visitor_info = Request.QueryString["visitor_info"];//小孩详情
            string PriceInfo = Request.QueryString["PriceInfo"];//产品价格 （牵涉到儿童是否上床的问题，以及儿童产品价格）
            string BigCustomerInfo = Request.QueryString["BigCustomerInfo"];//大客户信息
            string InvoiceInformation = Request.QueryString["InvoiceInformation"];//发票 抬头和内容；
            string IsChoseInvoice = Request.QueryString["IsChoseInvoice"];//是否开发票
            string totalInsurancePrice = Request.QueryString["totalInsurancePrice"];//保险费用
            string FightRoom = Request.QueryString["FightRoom"];//大床数量
            OrderBookingQModel model = new OrderBookingQModel();
            model.HotInformation = _service.GetHotInformationModelByCode(line_id);
            model.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", model.HotInformation.Departcity);
            model.line_id = line_id;
            model.user_num = user_num.ToInt();
            model.children_num = children_num.ToInt();
            model.old_num = old_num.ToInt();
            model.out_date = out_date;
            model.insurance = insurance;
            model.PayType = PayType.ToInt();
            model.IsSum = IsSum.ToInt();
            model.DistributionInfo = DistributionInfo;

            model.InvoiceInfo = InvoiceInfo;
            model.Remark = Remark;
            model.tourist_info = tourist_info;
            model.visitor_info = visitor_info;
            model.PriceInfo = PriceInfo;
            model.BigCustomerInfo = BigCustomerInfo;
            model.InvoiceInformation = InvoiceInformation;
            model.IsInvoice = IsChoseInvoice;
            model.TotalInsurancePrice = Convert.ToDecimal(totalInsurancePrice);
            model.TotalPrice = Math.Round(Convert.ToDecimal(PriceInfo.Split('|')[3]), 2);//计算得出出总金额
            model.FightRoom = -1;
            if (FightRoom != null && FightRoom != "")
            {
                model.FightRoom = Convert.ToInt32(FightRoom);
            }
            // Same single-room count as the other check pages, with the same need for visitor_info
            // and seven fields per entry.
            int singleRoomNum = 0;
            foreach (string item in model.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (item.Split(',')[6].ToInt() == 1)
                    {
                        singleRoomNum += 1;
                    }
                }
            }
            model.SingleRoomNum = singleRoomNum;

            return View(model);
        }

        /// <summary>
        /// 插入订单信息(B2B直接分销的大客户保存)
        /// </summary>
        /// <returns></returns>
        public ActionResult AddBigCustomerOrder(OrderBookingQModel qModel)
        {

            string result = string.Empty;
            try
            {
                // Builds the distributor from BigCustomerInfo rather than from the session. Its
                // comma-separated fields are organisation name, distributor code and pay type, in
                // that order, so "OrgA,D001,2" gives OrganName OrgA, DistributorsCode D001 and
                // PayType 2. A null string or fewer than three fields throws, and the catch
                // returns an empty result.
                CrmDistributorsModel crmDistributorsModel = new CrmDistributorsModel();
                crmDistributorsModel.OrganName = qModel.BigCustomerInfo.Split(',')[0];
                crmDistributorsModel.DistributorsCode = qModel.BigCustomerInfo.Split(',')[1];
                crmDistributorsModel.PayType = qModel.BigCustomerInfo.Split(',')[2].ToInt();
                qModel.DistributorsModel = crmDistributorsModel;
                _bookingService.AddBigCustomerOrder(qModel, Server.MapPath("~/XMLDocument/PinYin.XML"), out result);
                // The quota prompt check uses channel 2, like the other distributor saves.
                IsPrompt = new HotQuotaService().IsPrompt(qModel.line_id, 2, Convert.ToDateTime(qModel.out_date));
                if (IsPrompt == 0)
                {
                }

                return Json(result);
            }
            catch (Exception ex)
            {
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json(result);
            }
        }


        /// <summary>
        /// 根据分销商代码模糊查询所有的分销商信息（大客户信息）
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ActionResult GetCustomerInfo(string info)
        {
            // Passes the search text straight to the service and returns the matching distributors
            // as JSON.
            List<CrmDistributorsModel> list = _service.GetParentDistributorByInfo(info);
            return Json(list);
        }


        /// <summary>
        ///  根据分销商代码模糊查询所有的分销商信息（关联B2B业务员）
        /// </summary>
        public ActionResult GetEmployeeInfo(string info, string guid)
        {
            // guid is forwarded to the service together with the search text, and the employee
            // list is returned as JSON.
            List<EmployeeModel> list = _service.GetEmployees(info, guid);
            return Json(list);
        }


        #endregion


        #region 供应商积分商城业务
        /// <summary>
        /// 旅游超市页面
        /// </summary>
        /// <param name="qModel">搜索输入信息</param>
        /// <returns></returns>
        public ActionResult ShopDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                    return View("Error");
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Same steps as IndustryDetailTravel: channel 2, distributor from the session,
                // channel-2 recommendations and an attention update.
                qModel.ChannelsType = 2;
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 2, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);
                new ProductBaseInfoService().updateProductAttention(qModel.line_id);


                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }





        /// <summary>
        /// B2B预约信息检查页面
        /// </summary>
        /// <returns></returns>
        public ActionResult SBookingOrderCheck()
        {
            // Same fields and parsing rules as IBookingOrderCheck, including DistributorCode.
            // PriceInfo and visitor_info must be present, and there is no catch.
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            string line_id = Request.QueryString["line_id"];
            string user_num = Request.QueryString["user_num"];
            string children_num = Request.QueryString["children_num"];
            string old_num = Request.QueryString["old_num"];
            string out_date = Request.QueryString["out_date"];

            string insurance = Request.QueryString["insurance"];

            string PayType = Request.QueryString["PayType"];//支付方式
            string IsSum = Request.QueryString["IsSum"];//是否全款
            string DistributionInfo = Request.QueryString["DistributionInfo"];//分销商集合（直接分销的时候传入1,110|1，100）

            string InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票 抬头和内容
            string Remark = Request.QueryString["Remark"];//备注信息
            string tourist_info = Request.QueryString["tourist_info"];//成人详情
            string visitor_info = Request.QueryString["visitor_info"];//小孩详情
            string PriceInfo = Request.QueryString["PriceInfo"];//产品价格 （牵涉到儿童是否上床的问题，以及儿童产品价格）
            string DistributorCode = Request.QueryString["DistributorCode"];//分销商代码
            string InvoiceInformation = Request.QueryString["InvoiceInformation"];//发票 抬头和内容；
            string IsChoseInvoice = Request.QueryString["IsChoseInvoice"];//是否开发票
            string totalInsurancePrice = Request.QueryString["totalInsurancePrice"];//保险费用
            string FightRoom = Request.QueryString["FightRoom"];//大床数量
            OrderBookingQModel model = new OrderBookingQModel();
            model.HotInformation = _service.GetHotInformationModelByCode(line_id);
            model.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", model.HotInformation.Departcity);
            model.line_id = line_id;
            model.user_num = user_num.ToInt();
            model.children_num = children_num.ToInt();
            model.old_num = old_num.ToInt();
            model.out_date = out_date;
            model.insurance = insurance;
            model.PayType = PayType.ToInt();
            model.IsSum = IsSum.ToInt();
            model.DistributionInfo = DistributionInfo;

            model.InvoiceInfo = InvoiceInfo;
            model.Remark = Remark;
            model.tourist_info = tourist_info;
            model.visitor_info = visitor_info;
            model.PriceInfo = PriceInfo;
            model.DistributorCode = DistributorCode;
            model.InvoiceInformation = InvoiceInformation;
            model.IsInvoice = IsChoseInvoice;
            model.TotalInsurancePrice = Convert.ToDecimal(totalInsurancePrice);
            model.TotalPrice = Math.Round(Convert.ToDecimal(PriceInfo.Split('|')[3]), 2);//计算得出出总金额
            model.FightRoom = -1;
            if (FightRoom != null && FightRoom != "")
            {
                model.FightRoom = Convert.ToInt32(FightRoom);
            }
            int singleRoomNum = 0;
            foreach (string item in model.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (item.Split(',')[6].ToInt() == 1)
                    {
                        singleRoomNum += 1;
                    }
                }
            }
            model.SingleRoomNum = singleRoomNum;

            return View(model);
        }

        /// <summary>
        /// 插入订单信息(积分商城业务)
        /// </summary>
        /// <returns></returns>
        public ActionResult AddShopOrder(OrderBookingQModel qModel)
        {

            string result = string.Empty;
            try
            {
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                // The inner try logs and swallows a failed save, so the quota check still runs and
                // the client receives result even when AddShopOrder threw. Only a failure in the
                // quota check or in date parsing reaches the outer catch.
                try
                {
                    _bookingService.AddShopOrder(qModel, Server.MapPath("~/XMLDocument/PinYin.XML"), out result);

                }
                catch(Exception ec)
                {
                    // Logged with WriteLog's default arguments, not with the order-insert label
                    // the outer catch uses.
                    ec.WriteLog();
                }
                IsPrompt = new HotQuotaService().IsPrompt(qModel.line_id, 2, Convert.ToDateTime(qModel.out_date));
                if (IsPrompt == 0)
                {
                }

                return Json(result);
            }
            catch (Exception ex)
            {
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json(result);
            }
        }
        #endregion


        /// <summary>
        /// 被选中月份可预订数量
        /// </summary>
        /// <param name="monthId"></param>
        /// <param name="productId"></param>
        /// <param name="channelsType"></param>
        /// <param name="yearId"></param>
        /// <returns></returns>
        public ActionResult GetQuotaInfo(int monthId, string productId, int channelsType, int yearId, int advanceDays)
        {
            // Counts bookable places for one month of one product and channel. advanceDays goes to
            // the service with the month and year, and the count is returned as JSON.
            int count = new HotQuotaService().GetQuotaCountByMonths(monthId, productId, channelsType, yearId, advanceDays);
            return Json(count);
        }

    }
}
