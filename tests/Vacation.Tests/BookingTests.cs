/*
 * Drives the booking screens end to end over HTTP with a signed-in Site, and checks pages, JSON
 * replies and database rows through Site.Sql. Helpers build the shared fixtures. OnLineProduct
 * creates, prices and publishes a one-day product. Member and Customer register the parties, and
 * CallingMember or CallingCustomer open the screen-pop that member and channel orders act on.
 * CheckQuery and Order turn the same traveller list and price string into the query of an
 * order-check page and the form of an order post. Every test opens its own session, and names come
 * from Site.Unique, so tests do not see each other's products or customers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 预订：产品搜索、各渠道产品详情与价格日历、订单检查与下单（会员、同业、大客户、门店）、预订时的查询
    /// </summary>
    public class BookingTests
    {
        /// <summary>
        /// Passed as the parent organ of every new customer. In the employee lookup it is the organ
        /// that the freshly inserted employee does not belong to, so that lookup must come back
        /// empty.
        /// </summary>
        private const string Root = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Sent as the creator of every customer added through Customer.
        /// </summary>
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";
        /// <summary>
        /// Three travellers, separated by semicolons, each with comma-separated fields. The last
        /// field becomes VtOrdersTraveller.IsSingleRoom, so only the first traveller takes a single
        /// room; that is why every check page shows one single room and the single-room price line
        /// has quantity 1. The third entry leaves its mobile field empty.
        /// </summary>
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0;王小五,1,1,310101201501011234,,2,0";
        /// <summary>
        /// Shared by every test of the class. Random is not thread-safe, so every draw goes through
        /// the lock in NewNumber.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// Appends eight random digits to the prefix. The upper bound of Next is exclusive, so the
        /// suffix runs from 10000000 to 99999998, and NewNumber("139") gives an 11-digit mobile.
        /// </summary>
        private static string NewNumber(string prefix)
        {
            lock (Numbers) return prefix + Numbers.Next(10000000, 99999999);
        }

        /// <summary>
        /// A product added, given channels (B2C, B2B as asked) and quotas for one day through the product screens,
        /// then audited and put on line; returns its code.
        /// </summary>
        internal static string OnLineProduct(Site site, string name, string date, decimal b2cPrice, decimal b2bPrice, int quota = 10)
        {
            // The product screen takes multipart data. The fields describe a five-day product
            // departing from HZ: the search test filters on that city, and the information page
            // later shows the Features text.
            var content = new MultipartFormDataContent();
            var form = Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", name,
                "Type", "2", "ProductType", "1", "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "集合时间：出发前一天通知");
            foreach (var field in form)
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The saved page echoes the new code in the element with id code. The match takes CP
            // followed by digits; an empty group means the save did not produce a product, and the
            // next assertion fails the test.
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            Assert.NotEmpty(code);
            // Channel type 1 carries the B2C price and type 2 the B2B price. A price of 0 skips
            // that channel entirely, so a product made with b2bPrice 0 has no type-2 channel,
            // never shows in the B2B search and cannot take type-2 orders.
            foreach (var channel in new[] { Tuple.Create(1, b2cPrice), Tuple.Create(2, b2bPrice) })
            {
                if (channel.Item2 == 0) continue;
                site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", channel.Item1.ToString(), "RewardMoney", "0"));
                // The channel code is generated on save and is not returned, so it is read back by
                // product and channel type. This needs at most one channel per type per product.
                var channelCode = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = " + channel.Item1);
                // Opens one day of quota, because the start and end are both the given date. The
                // child price is half the adult price by decimal division: 1800 gives 900, which
                // the calendar shows as 成人 1800.00 and 儿童 900.00.
                site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channelCode, "StartDate", date, "EndDate", date,
                    "QuotaModel.BasicQuota", quota.ToString(), "QuotaModel.AdultSellPrice", channel.Item2.ToString(), "QuotaModel.ChildSellPrice", (channel.Item2 / 2).ToString(), "QuotaModel.StorePrice", "0"));
            }
            // The same form serves all three state changes below.
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            // Submit, audit, then put on line, in this order; the check below expects State 5 only
            // after all three have run.
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            Assert.Equal("5", Site.Sql("select State from HotInformation where InformationCode = '" + code + "'"));
            return code;
        }

        /// <summary>
        /// An unknown caller registered as a member (直客) through the call-centre screen-pop; returns its MemberId.
        /// </summary>
        private static string Member(Site site, string name, string mobile)
        {
            // The 登记会员 heading proves the mobile does not yet belong to a member before it is
            // saved.
            Assert.Contains("<h2>登记会员", site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile));
            // MemberId 0 makes SaveMember create a new member. Level 28 is the level the register
            // form shows as 直客.
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", name,
                "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            // The member is read back by mobile, so the mobile must not belong to any other
            // member; callers pass a fresh NewNumber.
            return Site.Sql("select MemberId from CrmMember where Mobile = '" + mobile + "'");
        }

        private static string AccountOf(string memberId)
        {
            // The points and travel-card balance used by the tests sit on the MemAccount row that
            // CrmMember.AccountId points to.
            return Site.Sql("select AccountId from CrmMember where MemberId = " + memberId);
        }

        /// <summary>The member's call comes in: the call-centre client opens its screen-pop, which makes it the caller.</summary>
        private static void CallingMember(Site site, string mobile)
        {
            // The 会员资料 heading, rather than the register form, proves the mobile already belongs
            // to a member. Member-side posts such as AddMemberOrder and GetTravelCardBalance then
            // act on this caller.
            Assert.Contains("<h2>会员资料", site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile));
        }

        /// <summary>The customer's call comes in from its phone: the distributor screen-pop makes it the caller.</summary>
        private static void CallingCustomer(Site site, string code)
        {
            // The distributor screen-pop is keyed by phone number, not by code, so the phone
            // stored by Customer is read back first.
            var phone = Site.Sql("select Phone from CrmDistributors where DistributorsCode = '" + code + "'");
            // HotNumber is the line that was called and InNumber is the caller. Industry and shop
            // orders afterwards act on this caller; without one they are refused with 没有来电客户.
            Assert.Contains("<td>" + code + "</td>", site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + phone));
        }

        /// <summary>A customer added through the customer screens (同业, 大客户 or 门店); returns its code.</summary>
        private static string Customer(Site site, string controller, string action, string list, string name)
        {
            // The three customer kinds share one form layout and differ only in controller, action
            // and list page. The phone is a random 021 number so that CallingCustomer can find
            // exactly this customer by its phone.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.Nature", "2", "Distributor.IndustryNature", "2", "Distributor.ClientSource", "1", "Distributor.Phone", NewNumber("021"), "Distributor.CreateBy", AdminLoginId, "OrganModel.CreatedBy", AdminLoginId))
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            site.Post("/" + controller + "/" + action, content);
            // The reply to the add action is not used. The code is found by searching the list for
            // the name and taking the KH code from the link whose text is exactly that name.
            // Regex.Escape stops characters in the name from acting as pattern syntax.
            var code = Regex.Match(site.Get("/" + controller + "/" + list + "?Distributor.Name=" + Site.Q(name)), "code=(KH\\d+)\">" + Regex.Escape(name) + "<").Groups[1].Value;
            Assert.NotEmpty(code);
            return code;
        }

        /// <summary>
        /// Builds the query string for the order-check pages. priceInfo reads adult price|child
        /// price|single-room price|total. For example, 1000|500|300|2800 covers two adults, one
        /// child and one single room: 2×1000 + 500 + 300 = 2800.
        /// </summary>
        private static string CheckQuery(string product, string date, int adults, int children, string priceInfo, params string[] more)
        {
            var query = "?line_id=" + product + "&out_date=" + date + "&user_num=" + adults + "&children_num=" + children + "&old_num=0&tourist_info=" + Site.Q("张三,13900000001")
                + "&visitor_info=" + Site.Q(Travellers) + "&PriceInfo=" + Site.Q(priceInfo) + "&PayType=1&IsSum=1&totalInsurancePrice=0";
            // Extra parameters come as name, value pairs. Values are escaped with Site.Q and names
            // are not. An odd count would index past the end of the array.
            for (int i = 0; i < more.Length; i += 2)
                query += "&" + more[i] + "=" + Site.Q(more[i + 1]);
            return query;
        }

        /// <summary>
        /// Builds the form for the order posts, with the same contact and travellers as CheckQuery.
        /// Extra pairs go through the indexer, so each one either adds a field or replaces a
        /// default.
        /// </summary>
        internal static Dictionary<string, string> Order(string product, string date, int adults, int children, string priceInfo, params string[] more)
        {
            var form = Site.Form("line_id", product, "out_date", date, "user_num", adults.ToString(), "children_num", children.ToString(), "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", Travellers, "PriceInfo", priceInfo, "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0");
            for (int i = 0; i < more.Length; i += 2)
                form[more[i]] = more[i + 1];
            return form;
        }

        private static string Used(string product, int channelsType)
        {
            // The join goes through HotChannels because quota rows carry the channel code, not its
            // type. Products here have a single day of quota, so one value comes back.
            return Site.Sql("select q.UsedQuota from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = '" + product + "' and c.ChannelsType = " + channelsType);
        }

        [Fact]
        public void ProductsAreSearchedPerChannelSortedFilteredAndPaged()
        {
            using (var site = Site.SignedIn())
            {
                // The home page links to the member search, which is the first screen tested.
                Assert.Contains("/Booking/SearchResult", site.Get("/Home/Default"));
                var prefix = Site.Unique("搜索");
                // dear has both channels (2999 B2C, 2500 B2B). cheap has only B2C, because its B2B
                // price is 0.
                var dear = OnLineProduct(site, prefix + "甲", "2031-03-01", 2999, 2500);
                var cheap = OnLineProduct(site, prefix + "乙", "2031-03-01", 1999, 0);

                // TravelSort=1 lists by ascending price, so the 1999 product must come before the
                // 2999 one. The name filter on the unique prefix keeps other tests' products out,
                // so the total is exactly 2.
                var page = site.Get("/Booking/SearchResult?HotInformation.Departcity=HZ&HotInformation.InformationName=" + Site.Q(prefix) + "&TravelSort=1");
                Assert.Contains("selected=\"selected\" value=\"HZ\"", page);
                Assert.Matches(cheap + "[\\s\\S]*1999.00[\\s\\S]*" + dear + "[\\s\\S]*2999.00", page);
                Assert.Contains("MemberDetailTravel?line_id=" + cheap, page);
                Assert.Contains("共 2 条", page);
                // TravelSort=2 reverses the order.
                Assert.Matches(dear + "[\\s\\S]*" + cheap, site.Get("/Booking/SearchResult?HotInformation.Departcity=HZ&HotInformation.InformationName=" + Site.Q(prefix) + "&TravelSort=2"));
                // Both TravelWhat=1 and a different departure city drop the dearer product.
                Assert.DoesNotContain(dear, site.Get("/Booking/SearchResult?HotInformation.Departcity=HZ&HotInformation.InformationName=" + Site.Q(prefix) + "&TravelWhat=1"));
                Assert.DoesNotContain(dear, site.Get("/Booking/SearchResult?HotInformation.Departcity=SH&HotInformation.InformationName=" + Site.Q(prefix)));

                // The B2B search comes back as an Ajax fragment with no form. It links to
                // IndustryDetailTravel, shows the 2500 B2B price and leaves out the B2C-only
                // product.
                var b2b = site.Ajax("/Booking/SearchCustomerResult?HotInformation.Departcity=&HotInformation.InformationName=" + Site.Q(prefix));
                Assert.DoesNotContain("<form", b2b);
                Assert.Contains("IndustryDetailTravel?line_id=" + dear, b2b);
                Assert.Contains("2500.00", b2b);
                Assert.DoesNotContain(cheap, b2b);
                // ProductResult links each product to CustomerDetailTravel, including the B2C-only
                // one.
                Assert.Contains("CustomerDetailTravel?line_id=" + cheap, site.Get("/Booking/ProductResult?HotInformation.Departcity=&HotInformation.InformationName=" + Site.Q(prefix)));

                // Asking for page 2 of a one-page result shows 第 2/1 页 and no rows, not an error.
                var second = site.Get("/Booking/SearchResult?HotInformation.Departcity=&HotInformation.InformationName=" + Site.Q(prefix) + "&TravelSort=1&PagedSetting.PagedIndex=2");
                Assert.Contains("共 2 条，第 2/1 页", second);
                Assert.DoesNotContain(cheap, second);
            }
        }

        [Fact]
        public void ProductDetailShowsEachChannelWithNoticeCalendarAndQuota()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("详情"), "2031-04-10", 1800, 1500);
                var mobile = NewNumber("139");
                // A newly registered account has no points. 320 are added through the points
                // screen, and the balance is set directly in the database so the page has known
                // amounts to show.
                var account = AccountOf(Member(site, "赵会员", mobile));
                Assert.Equal("\"success\"", site.Post("/CallCenter/AddMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account,
                    "HisMemberPointsEventModel.Points", "320", "HisMemberPointsEventModel.EventSource", "1")));
                Site.Sql("update MemAccount set TravelCardBalance = 150.50 where AccountId = '" + account + "'");
                // The screen-pop makes this member the caller, whose points, level and balance the
                // member detail shows.
                CallingMember(site, mobile);

                var member = site.Get("/Booking/MemberDetailTravel?line_id=" + product);
                Assert.Contains("<td id=\"code\">" + product + "</td>", member);
                Assert.Contains("<td>杭州</td>", member);
                Assert.Contains("会员积分 320，等级 28，旅游卡余额 <span id=\"balance\">150.50</span>", member);
                Assert.Contains("action=\"/Booking/BookingOrderCheck\"", member);
                // Opening the member detail counts as attention on the product. The counter reads
                // 1 after this first view and has risen to 4 by the check after the next four
                // detail pages.
                Assert.Equal("1", Site.Sql("select Attention from HotInformation where InformationCode = '" + product + "'"));
                Assert.Contains("1500.00", site.Get("/Booking/DetailCustomerTravel?line_id=" + product));

                // An industry customer becomes the caller so IndustryDetailTravel can show it. The
                // shop and big-customer details then point to their own check page and customer
                // field.
                var customer = Customer(site, "Distributors", "AddDistributors", "QueryList", Site.Unique("同业"));
                CallingCustomer(site, customer);
                Assert.Contains("<p>客户 " + customer, site.Get("/Booking/IndustryDetailTravel?line_id=" + product));
                Assert.Contains("action=\"/Booking/SBookingOrderCheck\"", site.Get("/Booking/ShopDetailTravel?line_id=" + product));
                Assert.Contains("name=\"BigCustomerInfo\"", site.Get("/Booking/CustomerDetailTravel?line_id=" + product));
                Assert.Equal("4", Site.Sql("select Attention from HotInformation where InformationCode = '" + product + "'"));

                Assert.Contains("集合时间：出发前一天通知", site.Get("/Booking/Information/" + product));
                Assert.Contains("出团须知", site.Get("/Booking/InformationCustomer/" + product));
                // The calendar shows the month of the given date. The quota day carries the adult
                // price, the half child price and the seats left; other days carry only their day
                // number; a link leads to the next month.
                var calendar = site.Get("/Booking/Tour?date=2031-04-01&productCode=" + product + "&channelsType=1");
                Assert.Contains("价格日历：2031年4月", calendar);
                Assert.Contains("<td id=\"d2031-04-10\">10<br />成人 1800.00<br />儿童 900.00<br />余位 10</td>", calendar);
                Assert.Contains("<td id=\"d2031-04-11\">11</td>", calendar);
                Assert.Contains("date=2031-05-01", calendar);
                // Channel type 2 shows the B2B price, and any date in the month selects the same
                // month.
                Assert.Contains("成人 1500.00", site.Get("/Booking/Tour?date=2031-04-20&productCode=" + product + "&channelsType=2"));

                // GetOneTour returns the day's quota as JSON. A day without quota gives an empty
                // reply on either endpoint.
                var day = site.Post("/Booking/GetOneTour", Site.Form("date", "2031-04-10", "productCode", product, "channelsType", "2"));
                Assert.Contains("\"AdultSellPrice\":1500.00", day);
                Assert.Contains("\"PlanDate\":\"2031-04-10\"", day);
                Assert.Equal("", site.Post("/Booking/GetOneTourB2B", Site.Form("date", "2031-04-11", "productCode", product, "channelsType", "2")));
                Assert.Equal("", site.Post("/Booking/GetOneTour", Site.Form("date", "2031-04-11", "productCode", product, "channelsType", "1")));
                // GetQuotaInfo returns the seats left in the given month for the channel: 10 in
                // the quota's month and 0 in the next.
                Assert.Equal("10", site.Post("/Booking/GetQuotaInfo", Site.Form("monthId", "4", "productId", product, "channelsType", "1", "yearId", "2031", "advanceDays", "0")));
                Assert.Equal("0", site.Post("/Booking/GetQuotaInfo", Site.Form("monthId", "5", "productId", product, "channelsType", "1", "yearId", "2031", "advanceDays", "0")));

                // An unknown product code, or no line_id at all, renders the error element instead
                // of a detail page.
                Assert.Contains("id=\"error\"", site.Get("/Booking/MemberDetailTravel?line_id=CP_NONE"));
                Assert.Contains("id=\"error\"", site.Get("/Booking/DetailCustomerTravel"));
            }
        }

        [Fact]
        public void MemberOrderIsCheckedPlacedStoredAndShown()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("会员单"), "2031-05-01", 1000, 900);
                var mobile = NewNumber("139");
                var memberId = Member(site, "张三", mobile);
                var account = AccountOf(memberId);
                // 300 points and a 379.50 top-up give the account known starting amounts for the
                // check page and for the balance arithmetic below.
                site.Post("/CallCenter/AddMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account, "HisMemberPointsEventModel.Points", "300", "HisMemberPointsEventModel.EventSource", "2"));
                site.Post("/CallCenter/AddTravelCardExpendHistory", Site.Form("MemTravelCardExpendHistoryModel.AccountId", account, "MemTravelCardExpendHistoryModel.Mobile", mobile, "MemTravelCardExpendHistoryModel.UsedCardPrice", "379.50", "MemTravelCardExpendHistoryModel.ProductType", "7"));
                // The check page and AddMemberOrder act on the current caller, so the screen-pop
                // must come before them.
                CallingMember(site, mobile);

                // usePoints and userTravelCardBalance are the amounts to spend, and
                // travelCardBanlance is the balance the page repeats beside them. Two adults, one
                // child and the first traveller's single room give 2×1000 + 500 + 300 = 2800.
                var check = site.Get("/Booking/BookingOrderCheck" + CheckQuery(product, "2031-05-01", 2, 1, "1000|500|300|2800", "usePoints", "100", "userTravelCardBalance", "50", "travelCardBanlance", "379.50"));
                Assert.Contains("<td id=\"singleroom\">1</td>", check);
                Assert.Contains("<td id=\"total\">2800.00</td>", check);
                Assert.Contains("<td>100</td>", check);
                Assert.Contains("50.00（余额 379.50）", check);
                // The check page hands its card spend on to the order form as UseTravelCardBance.
                Assert.Contains("action=\"/Booking/AddMemberOrder\"", check);
                Assert.Contains("name=\"UseTravelCardBance\" value=\"50\"", check);

                // Spending more than the account holds is refused with the amount left: 301 points
                // against 300, and 379.51 against 379.50.
                Assert.Equal("\"积分不足，账户还有 300 积分\"", site.Post("/Booking/AddMemberOrder", Order(product, "2031-05-01", 2, 1, "1000|500|300|2800", "UseMemberPoints", "301")));
                Assert.Equal("\"旅游卡余额不足，余额 379.50\"", site.Post("/Booking/AddMemberOrder", Order(product, "2031-05-01", 2, 1, "1000|500|300|2800", "UseTravelCardBance", "379.51")));
                // A successful order returns its code as a JSON string, so the quotes are trimmed;
                // the code is DD followed by eight digits.
                var code = site.Post("/Booking/AddMemberOrder", Order(product, "2031-05-01", 2, 1, "1000|500|300|2800", "UseMemberPoints", "100", "UseTravelCardBance", "50")).Trim('"');
                Assert.Matches("^DD\\d{8}$", code);
                Assert.Equal("1\t" + memberId + "\t张三\t13900000001\t2\t1\t1\t2800.00\t100\t50.00",
                    Site.Sql("select OrderType, MemberId, LinkManName, LinkManMobile, AdultNum, ChildNum, SingleRoomNum, TotalAccounts, UsePoints, UseTravelCardBalance from VtOrders where OrdersCode = '" + code + "'"));
                // The balances are worked through: points 300 − 100 = 200, consumed 100, and card
                // 379.50 − 50 = 329.50. Both deductions are also logged against the order code,
                // the card debit as a negative entry carrying the caller's mobile.
                Assert.Equal("200\t100\t329.50", Site.Sql("select Points, ConsumePoints, TravelCardBalance from MemAccount where AccountId = '" + account + "'"));
                Assert.Contains("<td>扣减</td><td>订单抵扣</td><td>100</td><td>" + code + "</td>", site.Ajax("/CallCenter/GetMemPointEventList?Query.AccountId=" + account));
                Assert.Contains("<td>国内游</td><td>-50.00</td><td>329.50</td><td>订单支付</td>", site.Ajax("/CallCenter/GetMemTravelCardExpendHistoryList?Query.AccountId=" + account));
                Assert.Equal(code + "\t" + mobile, Site.Sql("select OrdersCode, Mobile from MemTravelCardExpendHistory where UsedCardPrice < 0 and AccountId = '" + account + "'"));
                // One detail row per price line, with amount = unit price × quantity, in the order
                // adults, children, single room.
                Assert.Equal("成人\t1000.00\t2\t2000.00\n儿童\t500.00\t1\t500.00\n单房差\t300.00\t1\t300.00",
                    Site.Sql("select PriceName, UnitPrice, Quantity, Amount from VtOrdersDetail where OrdersCode = '" + code + "' order by DetailId"));
                // Travellers are stored in the order given, each with a pinyin name and the
                // single-room flag from the last field of its Travellers entry.
                Assert.Equal("张三\tzhangsan\t1\n李四\tlisi\t0\n王小五\twangxiaowu\t0",
                    Site.Sql("select Name, PinYinName, IsSingleRoom from VtOrdersTraveller where OrdersCode = '" + code + "' order by TravellerId"));
                // The member order draws only on the B2C channel: three seats for two adults and
                // one child.
                Assert.Equal("3", Used(product, 1));
                Assert.Equal("0", Used(product, 2));

                var success = site.Get("/Booking/BookingOrderSuccess?orderType=1&orderCode=" + code);
                Assert.Contains("<span id=\"code\">" + code + "</span>", success);
                Assert.Contains("会员 张三 " + mobile, success);
                // ContinueBooking starts the next booking for the same caller and repeats the
                // previous order code.
                var next = site.Get("/Booking/ContinueBooking?mobile=" + mobile + "&orderscode=" + code);
                Assert.Contains("上一订单 <span id=\"code\">" + code + "</span>，来电 " + mobile, next);
                Assert.Contains("<td>" + code + "</td>", site.Get("/Booking/DetailTravel?line_id=" + product));
                // The 10 seats of quota less the 3 just booked leave 7 in the calendar.
                Assert.Contains("余位 7", site.Get("/Booking/Tour?date=2031-05-01&productCode=" + product + "&channelsType=1"));
            }
        }

        [Fact]
        public void CustomerBigCustomerAndShopOrdersAreStoredOnTheirChannel()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("渠道单"), "2031-06-01", 1000, 800);
                // One customer of each kind. The big customer is never made the caller; its order
                // carries the customer in BigCustomerInfo instead.
                var industry = Customer(site, "Distributors", "AddDistributors", "QueryList", Site.Unique("同业"));
                var bigName = Site.Unique("大客户");
                var big = Customer(site, "BigCustomerManage", "AddBigCustomer", "QueryList", bigName);
                var shopName = Site.Unique("门店");
                var shop = Customer(site, "ShopManage", "AddShop", "QueryList", shopName);

                CallingCustomer(site, industry);
                // IBookingOrderCheck shows the customer passed in DistributorCode. One adult at
                // the B2B price gives 800.
                var check = site.Get("/Booking/IBookingOrderCheck" + CheckQuery(product, "2031-06-01", 1, 0, "800|400|0|800", "DistributorCode", industry));
                Assert.Contains("<tr><th>客户</th><td>" + industry + "</td></tr>", check);
                Assert.Contains("<td id=\"total\">800.00</td>", check);
                // No customer is posted, so AddCustomerOrder takes the customer from the caller
                // opened above and stores order type 2.
                var first = site.Post("/Booking/AddCustomerOrder", Order(product, "2031-06-01", 1, 0, "800|400|0|800")).Trim('"');
                Assert.Equal("2\t" + industry + "\t800.00", Site.Sql("select OrderType, DistributorCode, TotalAccounts from VtOrders where OrdersCode = '" + first + "'"));
                Assert.Contains("客户 " + industry, site.Get("/Booking/BookingOrderSuccess?orderType=2&orderCode=" + first + "&DistributorCode=" + industry));

                // BigCustomerInfo joins the name, the code and a third field with commas. The
                // order stores the name and code as the distributor name and code, with order type
                // 3.
                var bigInfo = bigName + "," + big + ",2";
                Assert.Contains("<tr><th>大客户</th><td>" + bigInfo + "</td></tr>", site.Get("/Booking/CBookingOrderCheck" + CheckQuery(product, "2031-06-01", 2, 0, "1000|500|0|2000", "BigCustomerInfo", bigInfo)));
                var second = site.Post("/Booking/AddBigCustomerOrder", Order(product, "2031-06-01", 2, 0, "1000|500|0|2000", "BigCustomerInfo", bigInfo)).Trim('"');
                Assert.Equal("3\t" + big + "\t" + bigName + "\t2000.00", Site.Sql("select OrderType, DistributorCode, DistributorsName, TotalAccounts from VtOrders where OrdersCode = '" + second + "'"));

                // The shop replaces the industry customer as caller before the shop check and
                // order.
                CallingCustomer(site, shop);
                // Two adults, one child and the single room give 2×800 + 400 + 100 = 2100.
                Assert.Contains("<td id=\"singleroom\">1</td>", site.Get("/Booking/SBookingOrderCheck" + CheckQuery(product, "2031-06-01", 2, 1, "800|400|100|2100")));
                var third = site.Post("/Booking/AddShopOrder", Order(product, "2031-06-01", 2, 1, "800|400|100|2100")).Trim('"');
                Assert.Equal("4\t" + shop + "\t" + shopName + "\t2100.00", Site.Sql("select OrderType, DistributorCode, DistributorsName, TotalAccounts from VtOrders where OrdersCode = '" + third + "'"));
                Assert.Equal("3", Site.Sql("select count(*) from VtOrdersTraveller where OrdersCode = '" + third + "'"));

                // Seats used per channel: industry 1 plus shop 3 on type 2, and the big customer's
                // 2 adults on type 1, since that order is priced at the B2C 1000.
                Assert.Equal("4", Used(product, 2));
                Assert.Equal("2", Used(product, 1));
            }
        }

        [Fact]
        public void BookingLookUpsFindTravellersBalanceCustomersAndEmployees()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewNumber("139");
                var account = AccountOf(Member(site, "钱一", mobile));
                // Adds a contact on the member's account, which GetMembertraveller returns below
                // with its birthday.
                site.Post("/CallCenter/AddMem_Passenger", Site.Form("MemPassengerModel.AccountId", account, "MemPassengerModel.Name", "钱一",
                    "MemPassengerModel.Mobile", mobile, "MemPassengerModel.CardNum", "310101198502031234", "MemPassengerModel.Birthday", "1985-02-03"));
                Site.Sql("update MemAccount set TravelCardBalance = 88.80 where AccountId = '" + account + "'");
                // The only screen-pop so far was for this member's mobile, inside Member, and the
                // account's contacts come back as JSON. Id 0 matches no account and gives an empty
                // array.
                var travellers = site.Post("/Booking/GetMembertraveller", Site.Form("id", account));
                Assert.Contains("\"Name\":\"钱一\"", travellers);
                Assert.Contains("\"Birthday\":\"1985-02-03\"", travellers);
                Assert.Equal("[]", site.Post("/Booking/GetMembertraveller", Site.Form("id", "0")));
                // once another caller is on the line, the member's travellers are not given out
                site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + NewNumber("139"));
                Assert.Equal("[]", site.Post("/Booking/GetMembertraveller", Site.Form("id", account)));

                CallingMember(site, mobile);
                // GetTravelCardBalance takes no parameters and reads the balance of the current
                // caller, set to 88.80 above.
                Assert.Equal("88.80", site.Post("/Booking/GetTravelCardBalance", Site.Form()));

                var name = Site.Unique("查询大客户");
                var big = Customer(site, "BigCustomerManage", "AddBigCustomer", "QueryList", name);
                // GetCustomerInfo matches either the customer's name or its code and returns the
                // same JSON for both. It returns an empty array when nothing matches.
                var found = site.Post("/Booking/GetCustomerInfo", Site.Form("info", name));
                Assert.Contains("\"DistributorsCode\":\"" + big + "\"", found);
                Assert.Contains("\"OrganName\":\"" + name + "\"", found);
                Assert.Equal(found, site.Post("/Booking/GetCustomerInfo", Site.Form("info", big)));
                Assert.Equal("[]", site.Post("/Booking/GetCustomerInfo", Site.Form("info", Site.Unique("无此客户"))));

                var organ = Site.Sql("select OrganId from CrmDistributors where DistributorsCode = '" + big + "'");
                // The employee is inserted straight into the customer's organ. Its Code and
                // Logincode are built from the customer code, so they differ between runs.
                Site.Sql("insert into Employee (EmployeeId, LoginId, Code, Name, Logincode, Password, OrganId) values (uuid(), uuid(), '" + big + "A', '孙下单', '" + big + "a', '-', '" + organ + "')");
                // GetEmployeeInfo filters by name text within the organ given as guid. The same
                // name under Root finds nothing.
                var employees = site.Post("/Booking/GetEmployeeInfo", Site.Form("info", "孙", "guid", organ));
                Assert.Contains("\"Code\":\"" + big + "A\",\"Name\":\"孙下单\"", employees);
                Assert.Equal("[]", site.Post("/Booking/GetEmployeeInfo", Site.Form("info", "孙", "guid", Root)));
            }
        }

        [Fact]
        public void OrdersArePricedFromTheCalendarAndRefusedWithoutQuotaOrCaller()
        {
            using (var site = Site.SignedIn())
            {
                // Only three seats on the quota day, so four travellers overflow it and three fill
                // it.
                var product = OnLineProduct(site, Site.Unique("规则"), "2031-07-01", 1200, 1000, quota: 3);
                // The order count taken here proves, further down, that the refusals wrote
                // nothing.
                var before = Site.Sql("select count(*) from VtOrders");

                // The fresh session has no caller yet, so member and shop orders are both refused
                // on that ground.
                Assert.Equal("\"没有来电会员\"", site.Post("/Booking/AddMemberOrder", Order(product, "2031-07-01", 1, 0, "1|1|0|1")));
                Assert.Equal("\"没有来电客户\"", site.Post("/Booking/AddShopOrder", Order(product, "2031-07-01", 1, 0, "1|1|0|1")));

                var mobile = NewNumber("139");
                Member(site, "周六", mobile);
                CallingMember(site, mobile);
                // Three adults and one child need four seats against three left; the refusal names
                // the seats left.
                Assert.Equal("\"余位不足，当天还剩 3 位\"", site.Post("/Booking/AddMemberOrder", Order(product, "2031-07-01", 3, 1, "1200|600|0|4200")));
                // A day with no quota row is refused, and so is an empty date.
                Assert.Equal("\"该产品当天没有可预订的库存\"", site.Post("/Booking/AddMemberOrder", Order(product, "2031-07-02", 1, 0, "1200|600|0|1200")));
                Assert.Equal("\"请填写出发日期和人数\"", site.Post("/Booking/AddMemberOrder", Order(product, "", 1, 0, "1200|600|0|1200")));
                Assert.Equal(before, Site.Sql("select count(*) from VtOrders"));
                Assert.Equal("0", Used(product, 1));

                // The posted prices 1|1|0|3 are not used. The stored total comes from the
                // calendar, 2×1200 + 600 = 3000, and the order takes the last three seats.
                var code = site.Post("/Booking/AddMemberOrder", Order(product, "2031-07-01", 2, 1, "1|1|0|3")).Trim('"');
                Assert.Equal("3000.00", Site.Sql("select TotalAccounts from VtOrders where OrdersCode = '" + code + "'"));
                Assert.Equal("3", Used(product, 1));
                // With the quota used up, the month shows 0 seats and a further order is refused
                // with 0 left.
                Assert.Equal("0", site.Post("/Booking/GetQuotaInfo", Site.Form("monthId", "7", "productId", product, "channelsType", "1", "yearId", "2031", "advanceDays", "0")));
                Assert.Contains("\"余位不足，当天还剩 0 位\"", site.Post("/Booking/AddMemberOrder", Order(product, "2031-07-01", 1, 0, "1200|600|0|1200")));

                // Locking the B2B quota row with value 1 takes it out of booking. A shop order on
                // that day is then refused as having no stock, and the B2B calendar no longer
                // shows the price.
                var locked = Site.Sql("select q.QuotaId from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = '" + product + "' and c.ChannelsType = 2");
                site.Post("/Quota/UpdateQuotaIsLock", Site.Form("id", locked, "value", "1", "index", "1"));
                CallingCustomer(site, Customer(site, "ShopManage", "AddShop", "QueryList", Site.Unique("门店")));
                Assert.Equal("\"该产品当天没有可预订的库存\"", site.Post("/Booking/AddShopOrder", Order(product, "2031-07-01", 1, 0, "1000|500|0|1000")));
                Assert.DoesNotContain("成人 1000.00", site.Get("/Booking/Tour?date=2031-07-01&productCode=" + product + "&channelsType=2"));
            }
        }
    }
}
