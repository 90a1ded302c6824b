/*
 * Serves the travel-product booking pages for several sales channels: logged-in members (B2C),
 * non-members, B2B distributors, industry distributors, big-customer mall buyers and shops. Each
 * channel follows the same path. A search page builds filter dropdowns from Dictionary.xml and
 * pages results from the search service. A detail page loads the product by code for a numeric
 * channel type, resolves the departure-city label and lists related products. An order-check page
 * rebuilds the order from query-string fields. An add-order action attaches the session identity
 * and returns "success" or "Fail" as JSON. Identity is shared only through the session keys
 * "OnLineMember" and "OnLineDistributor".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.NewModels.Model.Comm;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Model.Member;
using BELTETRA.Biz.Common;
using BELTETRA.Web.MVC;

namespace Vacation.Controllers
{
    /// <summary>
    /// Holds no per-request fields of its own beyond the two services, so every action rebuilds its
    /// view model from the incoming request, the session and the service calls. The channel type is
    /// 1 on the member, non-B2B search and big-customer paths and 2 on the non-member, distributor
    /// and shop paths. Several JSON actions here call Json without JsonRequestBehavior.AllowGet,
    /// and ASP.NET MVC refuses to return such JSON to GET requests, so those endpoints only answer
    /// POSTs.
    /// </summary>
    public class BookingController : Controller
    {
        /// <summary>
        /// Read-side service used for product lookup, search, quotes, related products, passengers
        /// and big-customer lookups; it is public and mutable, so anything holding the controller
        /// can swap it.
        /// </summary>
        public ProductSearchManagerService _service;

        /// <summary>
        /// Write-side service that persists orders; only the four Add*Order actions use it, each
        /// passing the PinYin.XML path along with the model.
        /// </summary>
        public ProductBookingManagerService _bookingService;

        /// <summary>
        /// Builds both services directly rather than receiving them, so each controller instance
        /// gets its own pair and nothing is shared between requests through these fields.
        /// </summary>
        public BookingController()
        {
            _service = new ProductSearchManagerService();
            _bookingService = new ProductBookingManagerService();
        }
        /// <summary>
        /// 初始化配置
        /// </summary>
        private void InitData()
        {
            // Every dropdown below is read from this one dictionary file, so adding an option
            // means editing the XML section named in the matching GetDictionaryList call.
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            var xmlobj = new XMLTools(filePath);
            var defaultCityList = new List<SelectListItem>();
            SelectListItem seleDefault = null;
            // The empty-valued placeholder goes first so that a form posted without a choice sends
            // an empty filter value; the same pattern repeats for all four lists.
            defaultCityList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            // Each dictionary entry becomes one option with the entry's key as the submitted value
            // and its value as the shown text, kept in the order the dictionary returns them.
            var defaultCity = xmlobj.GetDictionaryList("Departcity");
            foreach (var item in defaultCity)
            {
                seleDefault = new SelectListItem { Value = item.Key, Text = item.Value };
                defaultCityList.Add(seleDefault);
            }
            // Views read these lists by the ViewData key, so the four key strings here must match
            // the names used in the search views.
            ViewData["DepartcityList"] = defaultCityList;

            // Same construction as the departure-city list, for the "ProductType" section.
            var defaultProductTypeList = new List<SelectListItem>();
            var defaultProductType = xmlobj.GetDictionaryList("ProductType");
            defaultProductTypeList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            foreach (var item in defaultProductType)
            {
                seleDefault = new SelectListItem { Value = item.Key, Text = item.Value };
                defaultProductTypeList.Add(seleDefault);
            }
            ViewData["ProductTypeList"] = defaultProductTypeList;

            // Same construction again for the "TopicsTags" section, stored under "TopicsTagsList".
            var defaultThemeList = new List<SelectListItem>();
            var defaultTheme = xmlobj.GetDictionaryList("TopicsTags");
            defaultThemeList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            foreach (var item in defaultTheme)
            {
                seleDefault = new SelectListItem { Value = item.Key, Text = item.Value };
                defaultThemeList.Add(seleDefault);
            }
            ViewData["TopicsTagsList"] = defaultThemeList;
            // Last of the four lists, built from the "LineClass" section and stored under
            // "LineClassList".
            var defaultRouteList = new List<SelectListItem>();
            var defaultRoute = xmlobj.GetDictionaryList("LineClass");
            defaultRouteList.Add(new SelectListItem { Value = "", Text = "--请选择--" });
            foreach (var item in defaultRoute)
            {
                seleDefault = new SelectListItem { Value = item.Key, Text = item.Value };
                defaultRouteList.Add(seleDefault);
            }
            ViewData["LineClassList"] = defaultRouteList;

        }
        /// <summary>
        /// 会员获取某个产品的基本信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult DetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                // A missing product code short-circuits to the Error view before any service call
                // or session read.
                if (string.IsNullOrEmpty(qModel.line_id))
                {
                    return View("Error");
                }
                // Opened only to turn the product's departure-city code into its display label
                // further down.
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Channel 1 is passed to the product lookup so it returns the member-facing data
                // for this product.
                qModel.ChannelsType = 1;//渠道类型
                var orderModel = new VtOrdersModel();
                // The session value is cast directly; when no member is in the session the cast
                // yields null and reading MemberId throws, which the catch below turns into the
                // Error view.
                orderModel.MemberId = ((BELTETRA.Model.Member.MemberModel)Session["OnLineMember"]).MemberId;
                // The product must be loaded before the next steps because the departure city,
                // product type and travel days all come from it; a null result makes the following
                // line throw into the catch.
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                //获取出发城市
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);

                // Only this member path loads the member's existing orders, keyed by the MemberId
                // taken from the session.
                qModel.OrderModels = _service.GetMemberOrderByMemberId(orderModel);
                // The related-product query is driven by the loaded product's type and travel
                // days, with the channel passed as the second argument to match the channel type
                // set above.
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 1, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);
                return View(qModel);
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is logged and the user sees the generic Error
                // view instead of a partial page.
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 非会员获取某个产品的基本信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult DetailCustomerTravel(OrderBookingQModel qModel)
        {
            // Non-member variant of the detail page: it reads nothing from the session and loads
            // no orders, only the product and its related products.
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                {
                    return View("Error");
                }
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Channel 2 is used here, so the product data and related products come from the
                // same channel as the B2B pages.
                qModel.ChannelsType = 2;//渠道类型
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                //获取出发城市
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                // Second argument 2 keeps the related-product list on the same channel as the
                // product lookup above.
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
        /// 最新报价
        /// </summary>
        /// <returns></returns>
        public ActionResult Tour(string date, string productCode, int channelsType)
        {
            // Builds a single calendar block around the requested date and lets the service fill
            // in prices for it.
            List<NewDateCollection> list = new List<NewDateCollection>();
            DateBuild db = new DateBuild();
            // Convert.ToDateTime throws on an unparsable date string and this action has no catch,
            // so a bad date fails the request.
            var plandate = Convert.ToDateTime(date);
            NewDateCollection dc = new NewDateCollection();
            // Records the neighbouring months so the view can offer previous and next navigation;
            // a plan date in January gives LastYear one less than Year with LastMonth 12, and a
            // December date gives NextYear one more with NextMonth 1.
            dc.LastYear = plandate.AddMonths(-1).Year;
            dc.Year = plandate.AddMonths(0).Year;
            dc.NextYear = plandate.AddMonths(1).Year;
            dc.LastMonth = plandate.AddMonths(-1).Month;
            dc.Month = plandate.AddMonths(0).Month;
            dc.NextMonth = plandate.AddMonths(1).Month;
            // The day list for the current month comes from DateBuild; the service then attaches
            // prices for this product and channel.
            dc.list = db.GetMonth(plandate.AddMonths(0));
            list.Add(dc);
            // The list passed in is replaced by what the service returns, so the view shows the
            // service's copy of the calendar.
            list = _service.GetPriceByDate(list, channelsType, productCode);
            // Carries the product code and channel back to the view so its links can request the
            // neighbouring months or a single day.
            OrderBookingQModel qt = new OrderBookingQModel();
            qt.line_id = productCode;
            qt.ChannelsType = channelsType;
            qt.DateList = list;
            return View(qt);
        }

        /// <summary>
        /// 某一天的报价
        /// </summary>
        /// <param name="date"></param>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public ActionResult GetOneTour(string date, string productCode, int channelsType)
        {
            // Returns one day's quote as JSON; if the service returns null, the next line throws
            // and this action has no catch.
            HotQuotaModel model = _service.GetOneTour(date, productCode, channelsType);
            // Adds a yyyy-MM-dd string so the client gets a plain date rather than the serialized
            // DateTime in Dates.
            model.PlanDate = model.Dates.ToString("yyyy-MM-dd");
            return Json(model);
        }

        /// <summary>
        /// 某一天报价--B2B
        /// </summary>
        /// <param name="date"></param>
        /// <param name="productCode"></param>
        /// <param name="channelsType"></param>
        /// <returns></returns>
        public ActionResult GetOneTourB2B(string date, string productCode, int channelsType)
        {
            // Same lookup as GetOneTour, but tolerant of a day with no quote.
            HotQuotaModel model = _service.GetOneTour(date, productCode, channelsType);
            // When there is no quote the model stays null, PlanDate is not set, and the client
            // receives a JSON null rather than an error.
            if (model != null)
            {
                model.PlanDate = model.Dates.ToString("yyyy-MM-dd");
            }
           
            return Json(model);
        }

        /// <summary>
        /// 高级搜索和关键字搜索返回匹配的结果
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchResult(TravelSearchQModel qModel)
        {
            // Shared search flow: fill dropdowns, default missing filters, run the paged query,
            // then choose a partial or full view.
            try
            {
                // Runs before the search so the filter dropdowns are in ViewData for both the full
                // page and the partial.
                InitData();
                // With no filter posted, the search defaults to departure city "SH" and leaves the
                // other filter fields unset.
                if (qModel.HotInformation == null)
                {
                    qModel.HotInformation = new HotInformationModel { Departcity = "SH" };
                }
                // Sort and category default to "0" when not posted, so the search service always
                // receives a value for both.
                if (qModel.TravelSort == null)
                {
                    qModel.TravelSort = "0";
                }
                if (qModel.TravelWhat == null)
                {
                    qModel.TravelWhat = "0";
                }
                // Builds a fresh model holding only the filters and results, so the view echoes
                // back the effective filters including the defaults.
                TravelSearchQModel model = new TravelSearchQModel
                {
                    HotInformation = qModel.HotInformation,
                    TravelWhat = qModel.TravelWhat,
                    TravelSort = qModel.TravelSort,
                    HotInformationList = _service.GetInfoByCondition(qModel.HotInformation, qModel.PagedSetting.PagedIndex, 10, qModel.TravelSort, qModel.TravelWhat, 1, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                // AJAX requests, typically paging or re-filtering, get only the "TravelResult"
                // partial so the page can swap the result list in place.
                if (Request.IsAjaxRequest())
                {
                    return PartialView("TravelResult", model);
                }
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        [Login]
        public ActionResult AddMemberOrder(OrderBookingQModel qModel)
        {
            // Path to the pinyin dictionary is resolved here and handed to the booking service
            // with the order.
            string path = Server.MapPath("~/XMLDocument/PinYin.XML");
            try
            {
                // The member is taken from the session, not from the posted form, so the order is
                // attributed to whoever is logged in.
                qModel.MemberModel = (MemberModel)Session["OnLineMember"];
                // The booking service does all validation and persistence; any exception it raises
                // is caught below.
                _bookingService.AddMemberOrder(qModel,path);
                // The client gets the plain string "success" or "Fail" as JSON and must branch on
                // that text.
                return Json("success");
            }
            catch (Exception ex)
            {
                // Failures are logged with an order-insert label and reported only as "Fail", so
                // the client never sees the exception detail.
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json("Fail");
            }
        }

        /// <summary>
        ///  出团声明
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult Information(string id)
        {
            // An empty product code shows the Error view; the lookup below is not wrapped in a
            // try, unlike the B2B version.
            if (string.IsNullOrEmpty(id))
            {
                return View("Error");
            }
            var qModel = new OrderBookingQModel();
            qModel.line_id = id;
            // Channel 1 here; InformationCustomer is the same page for channel 2 and reuses this
            // action's view.
            qModel.ChannelsType = 1;
            TravelSearchQModel model = new TravelSearchQModel
            {
                HotInformation = _service.GetHotInformationByCode(qModel)
            };
            return View(model);

        }


        /// <summary>
        /// 获取会员绑定的联系人
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Login]
        public ActionResult GetMembertraveller(string id)
        {
            // Loads the contacts bound to a member account, but only for the member who is logged
            // in.
            PassengerModel passengerModel = new PassengerModel();
            // The requested id is kept only when it equals the session member's AccountId;
            // otherwise, including when no member is in the session, AccountId is set to null
            // before the lookup.
            passengerModel.AccountId = id == (Session["OnLineMember"] as MemberModel)?.AccountId ? id : null;
            // What a null AccountId returns is decided by the service; the list is serialized as
            // JSON as-is.
            List<PassengerModel> model = _service.GetMemberPassengers(passengerModel);
            return Json(model);
        }

        #region B2C的会员端

        /// <summary>
        /// 会员前台获取某个产品的基本信息(B2C的会员端)
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult MemberDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                // A missing product code returns the Error view before anything is counted.
                if (string.IsNullOrEmpty(qModel.line_id))
                {
                    return View("Error");
                }
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qModel.ChannelsType = 1;//渠道类型

                var orderModel = new VtOrdersModel();
                // A missing session member makes this line throw; the catch then shows the Error
                // view.
                orderModel.MemberId = ((BELTETRA.Model.Member.MemberModel)Session["OnLineMember"]).MemberId;
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                //获取出发城市
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);

                // Related products use channel 1, matching the ChannelsType set above.
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 1, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);
                ProductBaseInfoService productServices = new BELTETRA.Biz.Vacation.ProductBaseInfoService();
                VacationMemberService memberService = new BELTETRA.Biz.Common.VacationMemberService();
                // MemberId is read through .Value, so a null MemberId throws into the catch; the
                // account record supplies the points and level used below.
                AccountModel account = memberService.GetMemberAccount(orderModel.MemberId.Value);                
                //获取会员积分和等级
                qModel.MemberPoints = account.Points;
                // Points and level travel with the model so the view can show them and price a
                // points deduction.
                qModel.MemberLevel = account.LevelId;
                // The attention counter is bumped only after every lookup has succeeded; an
                // earlier failure skips it.
                productServices.updateProductAttention(qModel.line_id);//增加点击量
                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

            #region 下单第二步获取数据专用

            /// <summary>
        /// 订单检查
        /// </summary>
        /// <returns></returns>
        [Login]
        public ActionResult BookingOrderCheck()
        {
            // Used only to resolve the departure-city label of the reloaded product.
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // Every order field arrives as a raw query-string value; the numeric ones go through
            // Convertor.ToInt when the model is built.
            var line_id = Request.QueryString["line_id"];// 产品号
            var user_num = Request.QueryString["user_num"];//出行人
            var children_num = Request.QueryString["children_num"];//出行儿童小孩
            var old_num = Request.QueryString["old_num"];//老人
            var out_date = Request.QueryString["out_date"]; //出发日期
            var insurance = Request.QueryString["insurance"];//保险
            var PayType = Request.QueryString["PayType"];//支付方式
            var IsSum = Request.QueryString["IsSum"];//是否开发票
            var DistributionInfo = Request.QueryString["DistributionInfo"];//配送方式
            var InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票信息
            var Remark = Request.QueryString["Remark"];//备注
            var tourist_info = Request.QueryString["tourist_info"];//联系人
            var visitor_info = Request.QueryString["visitor_info"];//游客
            var PriceInfo = Request.QueryString["PriceInfo"];//报价
            // Only this member path carries a points amount, and it is parsed with int.Parse
            // rather than Convertor.ToInt.
            var usePoints = Request.QueryString["usePoints"];//积分抵现金额                     
            // The product is reloaded by code here rather than trusted from the client, so the
            // view shows current product data next to the submitted order fields.
            var orderQModel = new OrderBookingQModel
            {
                HotInformation = _service.GetHotInformationModelByCode(line_id),
                line_id = line_id,
                user_num = Convertor.ToInt(user_num),
                children_num = Convertor.ToInt(children_num),
                old_num = Convertor.ToInt(old_num),
                out_date = out_date,
                insurance = insurance,
                PayType = Convertor.ToInt(PayType),
                IsSum = Convertor.ToInt(IsSum),
                DistributionInfo = DistributionInfo,  //寄送地址
                InvoiceInfo = InvoiceInfo,
                Remark = Remark,
                tourist_info = tourist_info, //联系人		
                visitor_info = visitor_info,  //游客信息
                PriceInfo = PriceInfo,
                UseMemberPoints = int.Parse(usePoints)  //积分抵现金额
            };
            // Throws if the product lookup returned null, since DepartcityValue is set on it
            // directly.
            orderQModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", orderQModel.HotInformation.Departcity);
            // The total is the fourth '|'-separated field of PriceInfo, rounded to 2 decimals with
            // the default midpoint-to-even rule; for a last field of 199.999 the total becomes
            // 200.00. A PriceInfo with fewer than four fields throws.
            orderQModel.TotalPrice = Math.Round(Convert.ToDecimal(PriceInfo.Split('|')[3]), 2);

            //获取单房差数
            var count = 0;
            // visitor_info is a ';'-separated list of visitors, each a ','-separated record.
            foreach (var item in orderQModel.visitor_info.Split(';'))
            {
                // Empty segments, such as the one after a trailing ';', are skipped and not
                // counted.
                if (!string.IsNullOrEmpty(item))
                {
                    // A visitor counts toward the single-room number when the seventh comma field
                    // (index 6) converts to 1; a non-empty record with fewer than seven fields
                    // throws here. For example "a;b" records where only one has 1 at index 6 give
                    // a count of 1.
                    if (Convertor.ToInt(item.Split(',')[6]) == 1)
                    {
                        count++;
                    }
                }
            }
            // SingleRoomNum is derived here on the server from visitor_info and is never read from
            // the query string.
            orderQModel.SingleRoomNum = count;

            return View(orderQModel);
          
        }
            #endregion
         #endregion


         #region B2B

            #region 渠道商登录
        /// <summary>
        /// B2B 渠道商搜索结果
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        [Login]
        public ActionResult SearchCustomerResult(TravelSearchQModel qModel)
        {
            // Same search flow as SearchResult but with channel 2 and the "TravelCustomerResult"
            // partial.
            try
            {
                // Dropdowns are needed by both the full view and the partial, so they are filled
                // first.
                InitData();
                if (qModel.HotInformation == null)
                {
                    qModel.HotInformation = new HotInformationModel { Departcity = "SH" };
                }
                if (qModel.TravelSort == null)
                {
                    qModel.TravelSort = "0";
                }
                if (qModel.TravelWhat == null)
                {
                    qModel.TravelWhat = "0";
                }
                TravelSearchQModel model = new TravelSearchQModel
                {
                    HotInformation = qModel.HotInformation,
                    TravelWhat = qModel.TravelWhat,
                    TravelSort = qModel.TravelSort,
                    HotInformationList = _service.GetInfoByCondition(qModel.HotInformation, qModel.PagedSetting.PagedIndex, 10, qModel.TravelSort, qModel.TravelWhat, 2, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                // AJAX paging gets only the distributor result partial.
                if (Request.IsAjaxRequest())
                {
                    return PartialView("TravelCustomerResult", model);
                }
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
            #endregion

            #region 行业渠道商登录
    /// <summary>
        /// B2B 行业渠道商登录获取数据
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        [Login]
        public ActionResult IndustryDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                {
                    return View("Error");
                }
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qModel.ChannelsType = 2;//渠道类型
                // The logged-in distributor is attached for the view; a missing session entry
                // leaves it null without an error at this point.
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];//登录渠道商信息
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                //获取出发城市
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                // Related products use channel 2 to match the product lookup.
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 2, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);

                ProductBaseInfoService productServices = new BELTETRA.Biz.Vacation.ProductBaseInfoService();
                // Counted only after the product and related lists loaded without error.
                productServices.updateProductAttention(qModel.line_id);//增加点击量
                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

         #endregion

        #region 财务入住

        /// <summary>
        /// b2b 出团声明
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult InformationCustomer(string id)
        {
            try
            {
                if (string.IsNullOrEmpty(id))
                {
                    return View("Error");
                }

                var qModel = new OrderBookingQModel();
                qModel.line_id = id;
                // Channel 2 is the only difference from Information in how the product is fetched.
                qModel.ChannelsType = 2;
                TravelSearchQModel model = new TravelSearchQModel
                {
                    HotInformation = _service.GetHotInformationByCode(qModel)
                };
                // Renders the shared "Information" view explicitly, since this action's own name
                // has no view of its own to fall back to.
                return View("Information", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }


        /// <summary>
        /// B2B 渠道商下单
        /// </summary>
        /// <returns></returns>
        [Login]
        public ActionResult AddCustomerOrder(OrderBookingQModel qModel)
        {
            // Same order flow as AddMemberOrder, keyed to the session distributor instead of the
            // member.
            string path = Server.MapPath("~/XMLDocument/PinYin.XML");
            try
            {
                // The distributor comes from the session, so a posted DistributorsModel is
                // overwritten.
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                // Persistence and validation are left to the booking service; any exception
                // becomes the "Fail" reply.
                _bookingService.AddCustomerOrder(qModel, path);
                return Json("success");
            }
            catch (Exception ex)
            {
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json("Fail");
            }
        }

            #region 下单第二步获取数据专用(渠道)


        /// <summary>
        /// 行业渠道商订单检查
        /// </summary>
        /// <returns></returns>
        [Login]
        public ActionResult IBookingOrderCheck()
        {
            // Dictionary file used only for the departure-city label.
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var line_id = Request.QueryString["line_id"];// 产品号
            var user_num = Request.QueryString["user_num"];//出行人
            var children_num = Request.QueryString["children_num"];//出行儿童小孩
            var old_num = Request.QueryString["old_num"];//老人
            var out_date = Request.QueryString["out_date"]; //出发日期
            var insurance = Request.QueryString["insurance"];//保险
            var PayType = Request.QueryString["PayType"];//支付方式
            var IsSum = Request.QueryString["IsSum"];//是否开发票
            var DistributionInfo = Request.QueryString["DistributionInfo"];//配送方式
            var InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票信息
            var Remark = Request.QueryString["Remark"];//备注
            var tourist_info = Request.QueryString["tourist_info"];//联系人
            var visitor_info = Request.QueryString["visitor_info"];//游客
            var PriceInfo = Request.QueryString["PriceInfo"];//报价
           
            // Carries PriceInfo through unchanged; unlike the member path, no total is derived
            // from it here.
            var orderQModel = new OrderBookingQModel
            {
                HotInformation = _service.GetHotInformationModelByCode(line_id),
                line_id = line_id,
                user_num = Convertor.ToInt(user_num),
                children_num = Convertor.ToInt(children_num),
                old_num = Convertor.ToInt(old_num),
                out_date = out_date,
                insurance = insurance,
                PayType = Convertor.ToInt(PayType),
                IsSum = Convertor.ToInt(IsSum),
                DistributionInfo = DistributionInfo,  //寄送地址
                InvoiceInfo = InvoiceInfo,
                Remark = Remark,
                tourist_info = tourist_info, //联系人		
                visitor_info = visitor_info,  //游客信息
                PriceInfo = PriceInfo
            };
            // The reloaded product must exist, since its DepartcityValue is set directly.
            orderQModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", orderQModel.HotInformation.Departcity);

            //获取单房差数
            var count = 0;
            // Same single-room rule as the member path: count non-empty visitor records whose
            // index-6 field converts to 1.
            foreach (var item in orderQModel.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (Convertor.ToInt(item.Split(',')[6]) == 1)
                    {
                        count++;
                    }
                }
            }
            orderQModel.SingleRoomNum = count;

            return View(orderQModel);
        }

            #endregion
            #endregion
         #endregion

            #region 大客户的商城端
        /// <summary>
        /// 大客户商城端搜索结果
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        [Login]
        public ActionResult ProductResult(TravelSearchQModel qModel)
        {
            try
            {
                // Filter dropdowns are filled before the query so the partial and the full page
                // both get them.
                InitData();
                if (qModel.HotInformation == null)
                {
                    qModel.HotInformation = new HotInformationModel { Departcity = "SH" };
                }
                if (qModel.TravelSort == null)
                {
                    qModel.TravelSort = "0";
                }
                if (qModel.TravelWhat == null)
                {
                    qModel.TravelWhat = "0";
                }
                TravelSearchQModel model = new TravelSearchQModel
                {
                    HotInformation = qModel.HotInformation,
                    TravelWhat = qModel.TravelWhat,
                    TravelSort = qModel.TravelSort,
                    HotInformationList = _service.GetInfoByCondition(qModel.HotInformation, qModel.PagedSetting.PagedIndex, 10, qModel.TravelSort, qModel.TravelWhat, 1, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                // AJAX paging returns only the mall result partial.
                if (Request.IsAjaxRequest())
                {
                    return PartialView("ProductTravelResult", model);
                }
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }

        /// <summary>
        /// 大客户商城端获取某个产品的基本信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        [Login]
        public ActionResult CustomerDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                {
                    return View("Error");
                }
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Channel 1 is used here even though the caller is identified through the
                // distributor session entry.
                qModel.ChannelsType = 1;//渠道类型
                // Attached for the view only; nothing in this method reads it.
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];//登录渠道商信息

                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                //获取出发城市
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                // Related products on channel 1, matching the product lookup.
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 1, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);

                ProductBaseInfoService productServices = new BELTETRA.Biz.Vacation.ProductBaseInfoService();
                // View count is bumped only when every lookup above succeeded.
                productServices.updateProductAttention(qModel.line_id);//增加点击量

                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
            #region 下单第二步获取数据专用(大客户)

        /// <summary>
        /// Big-customer order check: same steps as the other checks, and it also carries
        /// BigCustomerInfo through for the final order.
        /// </summary>
        [Login]
        public ActionResult CBookingOrderCheck()
        {
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var line_id = Request.QueryString["line_id"];// 产品号
            var user_num = Request.QueryString["user_num"];//出行人
            var children_num = Request.QueryString["children_num"];//出行儿童小孩
            var old_num = Request.QueryString["old_num"];//老人
            var out_date = Request.QueryString["out_date"]; //出发日期
            var insurance = Request.QueryString["insurance"];//保险
            var PayType = Request.QueryString["PayType"];//支付方式
            var IsSum = Request.QueryString["IsSum"];//是否开发票
            var DistributionInfo = Request.QueryString["DistributionInfo"];//配送方式
            var InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票信息
            var Remark = Request.QueryString["Remark"];//备注
            var tourist_info = Request.QueryString["tourist_info"];//联系人
            var visitor_info = Request.QueryString["visitor_info"];//游客
            var PriceInfo = Request.QueryString["PriceInfo"];//报价
            // BigCustomerInfo is passed through unchanged here; AddBigCustomerOrder later splits
            // it into its comma fields.
            var BigCustomerInfo = Request.QueryString["BigCustomerInfo"];//大客户信息
            var orderQModel = new OrderBookingQModel
            {
                HotInformation = _service.GetHotInformationModelByCode(line_id),
                line_id = line_id,
                user_num = Convertor.ToInt(user_num),
                children_num = Convertor.ToInt(children_num),
                old_num = Convertor.ToInt(old_num),
                out_date = out_date,
                insurance = insurance,
                PayType = Convertor.ToInt(PayType),
                IsSum = Convertor.ToInt(IsSum),
                DistributionInfo = DistributionInfo,  //寄送地址
                InvoiceInfo = InvoiceInfo,
                Remark = Remark,
                tourist_info = tourist_info, //联系人		
                visitor_info = visitor_info,  //游客信息
                PriceInfo = PriceInfo,
                BigCustomerInfo = BigCustomerInfo
            };
            // Throws if the product code matched nothing, since the label is set on the reloaded
            // product.
            orderQModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", orderQModel.HotInformation.Departcity);

            //获取单房差数
            var count = 0;
            // Same single-room count as the other order checks: non-empty records whose index-6
            // field converts to 1.
            foreach (var item in orderQModel.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (Convertor.ToInt(item.Split(',')[6]) == 1)
                    {
                        count++;
                    }
                }
            }
            orderQModel.SingleRoomNum = count;
            return View(orderQModel);

        }

            #endregion


        /// <summary>
        /// 大客户商城端下单
        /// </summary>
        /// <returns></returns>
        [Login]
        public ActionResult AddBigCustomerOrder(OrderBookingQModel qModel)
        {
            // Unlike the other add-order actions, the buyer is built from posted data rather than
            // taken from the session.
            string path = Server.MapPath("~/XMLDocument/PinYin.XML");
            try
            {
                // BigCustomerInfo is expected as "organ name,distributor code,pay type"; for
                // "X,C01,2" this gives OrganName X, DistributorsCode C01 and PayType 2.
                var DistributorsModel = new CrmDistributorsModel();
                // Splits the string again for each field; a null value or fewer than three fields
                // throws and the catch replies "Fail".
                DistributorsModel.OrganName = qModel.BigCustomerInfo.Split(',')[0];
                DistributorsModel.DistributorsCode = qModel.BigCustomerInfo.Split(',')[1];
                // Only the third field is converted to a number, through Convertor.ToInt.
                DistributorsModel.PayType = Convertor.ToInt(qModel.BigCustomerInfo.Split(',')[2]);
                qModel.DistributorsModel = DistributorsModel;
                
                // The assembled distributor travels inside qModel to the booking service together
                // with the pinyin path.
                _bookingService.AddBigCustomerOrder(qModel, path);
                return Json("success");
            }
            catch (Exception ex)
            {
                // Logged with the same order-insert label as the other add-order actions.
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json("Fail");
            }
        }
        /// <summary>
        /// 大客户商城端根据编码或名称返回一组大客户列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        [Login]
        public ActionResult GetCustomerInfo(string info)
        {
            // Looks up big customers matching a code or name fragment and returns the list as JSON
            // for the mall's picker.
            List<CrmDistributorsModel> model = _service.GetParentDistributorByInfo(info);
            return Json(model);
        }
        /// <summary>
        /// 大客户商城端根据名称和大客户ID获取大客户下对应的一组下单人列表
        /// </summary>
        /// <param name="info"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        [Login]
        public ActionResult GetEmployeeInfo(string info,string guid)
        {
            // Returns the employees of the chosen big customer, filtered by name, as JSON for
            // choosing who places the order.
            List<EmployeeModel> model = _service.GetEmployees(info, guid);
            return Json(model);
        }
        #endregion

        #region 店铺端
        /// <summary>
        /// 店铺端产品详情
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        [Login]
        public ActionResult ShopDetailTravel(OrderBookingQModel qModel)
        {
            try
            {
                if (string.IsNullOrEmpty(qModel.line_id))
                {
                    return View("Error");
                }
                var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qModel.ChannelsType = 2;//渠道类型
                // Attached for the view; a missing session entry leaves it null here.
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];//登录渠道商信息
                qModel.HotInformation = _service.GetHotInformationByCode(qModel);
                //获取出发城市
                qModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", qModel.HotInformation.Departcity);
                // Related products on channel 2 to match the product lookup.
                qModel.HotSubjoinProductModels = _service.GetHotSubjoinProductList(1, 2, qModel.HotInformation.ProductType, qModel.HotInformation.TravelDays);

                ProductBaseInfoService productServices = new BELTETRA.Biz.Vacation.ProductBaseInfoService();
                // Counted only after all lookups succeeded.
                productServices.updateProductAttention(qModel.line_id);//增加点击量

                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
            #region 下单第二步获取数据专用(店铺端)

        /// <summary>
        /// Shop order check: the same fields and single-room count as IBookingOrderCheck.
        /// </summary>
        [Login]
        public ActionResult SBookingOrderCheck()
        {
            var xmlobj = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var line_id = Request.QueryString["line_id"];// 产品号
            var user_num = Request.QueryString["user_num"];//出行人
            var children_num = Request.QueryString["children_num"];//出行儿童小孩
            var old_num = Request.QueryString["old_num"];//老人
            var out_date = Request.QueryString["out_date"]; //出发日期
            var insurance = Request.QueryString["insurance"];//保险
            var PayType = Request.QueryString["PayType"];//支付方式
            var IsSum = Request.QueryString["IsSum"];//是否开发票
            var DistributionInfo = Request.QueryString["DistributionInfo"];//配送方式
            var InvoiceInfo = Request.QueryString["InvoiceInfo"];//发票信息
            var Remark = Request.QueryString["Remark"];//备注
            var tourist_info = Request.QueryString["tourist_info"];//联系人
            var visitor_info = Request.QueryString["visitor_info"];//游客
            var PriceInfo = Request.QueryString["PriceInfo"];//报价
            var orderQModel = new OrderBookingQModel
            {
                HotInformation = _service.GetHotInformationModelByCode(line_id),
                line_id = line_id,
                user_num = Convertor.ToInt(user_num),
                children_num = Convertor.ToInt(children_num),
                old_num = Convertor.ToInt(old_num),
                out_date = out_date,
                insurance = insurance,
                PayType = Convertor.ToInt(PayType),
                IsSum = Convertor.ToInt(IsSum),
                DistributionInfo = DistributionInfo,  //寄送地址
                InvoiceInfo = InvoiceInfo,
                Remark = Remark,
                tourist_info = tourist_info, //联系人		
                visitor_info = visitor_info,  //游客信息
                PriceInfo = PriceInfo
            };
            // Throws if no product matched line_id, since DepartcityValue is set on the result
            // directly.
            orderQModel.HotInformation.DepartcityValue = xmlobj.GetDictionary("Departcity", orderQModel.HotInformation.Departcity);
            //获取单房差数
            var count = 0;
            // Single-room count: non-empty visitor records whose index-6 field converts to 1; a
            // record with fewer than seven fields throws.
            foreach (var item in orderQModel.visitor_info.Split(';'))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (Convertor.ToInt(item.Split(',')[6]) == 1)
                    {
                        count++;
                    }
                }
            }
            orderQModel.SingleRoomNum = count;
            return View(orderQModel);

        }

            #endregion


        /// <summary>
        /// 商城店铺端下单
        /// </summary>
        /// <returns></returns>
        [Login]
        public ActionResult AddShopOrder(OrderBookingQModel qModel)
        {
            string path = Server.MapPath("~/XMLDocument/PinYin.XML");
            try
            {
                // The shop distributor is taken from the session, replacing anything posted in the
                // form.
                qModel.DistributorsModel = (CrmDistributorsModel)Session["OnLineDistributor"];
                // Persistence is left to the booking service; any exception is logged below and
                // the client gets "Fail".
                _bookingService.AddShopOrder(qModel, path);
                return Json("success");
            }
            catch (Exception ex)
            {
                ex.WriteLog("订单插入", LogMessageType.Error);
                return Json("Fail");
            }
        }
        #endregion
    }
}
