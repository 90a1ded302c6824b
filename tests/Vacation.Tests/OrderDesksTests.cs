/*
 * Walks three order desks end to end: the B2C resource desk, the B2C sign desk and the
 * big-customer desk. Each test goes through the desk's index sections, its open link, which claims
 * the order, and the action that finishes it. Orders come from OnLineProduct and MemberOrder,
 * which other test classes can also call. The state a desk expects is often forced straight into
 * the database first (resource-check rows, claims, OperateState), so each test starts at the point
 * it exercises. Results are read back with Column and LastRecord, and Section picks one list out
 * of a page so a check hits the intended list.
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
    /// 订单台：B2C 资源（领用、资源确认存在与不存在、退款审核、取消清位）、B2C 签单（领用、处理完成）、大客户跟单（领用、确认、查看、查询）
    /// </summary>
    public class OrderDesksTests
    {
        /// <summary>
        /// Shared by every test in this class; draws are locked because Random is not thread-safe
        /// and test classes can run in parallel.
        /// </summary>
        private static readonly Random Numbers = new Random();
        /// <summary>
        /// One adult traveller line in the comma-separated form the booking takes; every order in
        /// this class uses it, whatever the link man.
        /// </summary>
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1";

        /// <summary>
        /// A product of the given type on line with a B2C and a B2B quota for one day, through the product screens.
        /// </summary>
        internal static string OnLineProduct(Site site, string name, string date, string productType)
        {
            var content = new MultipartFormDataContent();
            var form = Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", name,
                "Type", "2", "ProductType", productType, "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "集合时间：出发前一天通知");
            foreach (var field in form)
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The product code is parsed from the saved page and must not be empty, so a failed
            // save stops the test here.
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            Assert.NotEmpty(code);
            // Channel types 1 and 2 each get their own channel and a one-day quota of 20 at adult
            // 1000 and child 500, matching the 1000|500 in Order. Each generated channel code is
            // read back by product and type.
            foreach (var channel in new[] { 1, 2 })
            {
                site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", channel.ToString(), "RewardMoney", "0"));
                var channelCode = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = " + channel);
                site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channelCode, "StartDate", date, "EndDate", date,
                    "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", "1000", "QuotaModel.ChildSellPrice", "500", "QuotaModel.StorePrice", "0"));
            }
            // One form drives the three steps, which must keep this order: submitted for audit,
            // audited, set on line.
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return code;
        }

        /// <summary>
        /// Builds a booking form for one adult at 1000. Extra arguments come as key, value pairs
        /// that add or overwrite fields, such as BigCustomerInfo. An odd count reads past the
        /// array's end and throws.
        /// </summary>
        private static Dictionary<string, string> Order(string product, string date, string linkMan, params string[] more)
        {
            var form = Site.Form("line_id", product, "out_date", date, "user_num", "1", "children_num", "0", "old_num", "0",
                "tourist_info", linkMan + ",13900000001", "visitor_info", Travellers, "PriceInfo", "1000|500|0|1000", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0");
            for (int i = 0; i < more.Length; i += 2)
                form[more[i]] = more[i + 1];
            return form;
        }

        /// <summary>A member order placed through booking: the caller registered and put on the call-centre screen; returns the order code.</summary>
        internal static string MemberOrder(Site site, string product, string date, string linkMan)
        {
            string mobile;
            // "139" plus a draw below the exclusive bound 99999999 always gives an 11-digit
            // mobile.
            lock (Numbers) mobile = "139" + Numbers.Next(10000000, 99999999);
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", linkMan, "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            // The call-in screen is opened for the new member before booking, so the order is
            // taken for this caller.
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            // The reply is a JSON string whose quotes are trimmed; the code has to be DD followed
            // by eight digits.
            var code = site.Post("/Booking/AddMemberOrder", Order(product, date, linkMan)).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>
        /// Reads any column list of one order; several columns come back in one line joined by
        /// tabs, for example 509, 100.00 and 0.00 become "509\t100.00\t0.00".
        /// </summary>
        internal static string Column(string code, string columns)
        {
            return Site.Sql("select " + columns + " from VtOrders where OrdersCode = '" + code + "'");
        }

        /// <summary>
        /// The newest order record, taken by highest Id, which is what the desk actions append to.
        /// </summary>
        private static string LastRecord(string code)
        {
            return Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + code + "' order by Id desc limit 1");
        }

        /// <summary>
        /// Takes the div with the given id up to its first closing table tag, matched lazily so the
        /// next list on the page is not included; if there is no such div the result is empty text.
        /// </summary>
        private static string Section(string page, string id)
        {
            return Regex.Match(page, "<div id=\"" + id + "\">[\\s\\S]*?</table>").Value;
        }

        [Fact]
        public void ResourceDeskClaimsOrdersAndConfirmsOrRefusesTheirResources()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("资源单"), "2031-07-01", "2");
                var yes = MemberOrder(site, product, "2031-07-01", Site.Unique("甲"));
                var no = MemberOrder(site, product, "2031-07-01", Site.Unique("乙"));
                // Resource-check rows are inserted directly for both orders; with them both are
                // listed on the resource desk, and the manage page does not warn about a missing
                // bought-in line.
                Site.Sql("insert into VtResourceCheck (ResourceCheckCode, OrdersCode, ResourcesCode, ResourcesType, CreateDate) values ('" + yes + "R', '" + yes + "', 'ZY1', 4, now()), ('" + no + "R', '" + no + "', 'ZY2', 4, now())");

                Assert.Contains("/B2CResource/ResourceIndex", site.Get("/Home/Default"));
                var index = site.Get("/B2CResource/ResourceIndex");
                Assert.Contains("/B2CResource/OpenOrder?code=" + yes + "&state=501", Section(index, "ProcessingOrdersList"));
                Assert.Contains("/B2CResource/OpenOrder?code=" + no + "&state=501", Section(index, "ProcessingOrdersList"));

                // Opening claims the order: OperateState becomes 501, an active VtOrdersGet row is
                // written with state 1 and 501, and the order moves to DisposalOrder.
                var manage = site.Get("/B2CResource/OpenOrder?code=" + yes + "&state=501");
                Assert.Contains("资源确认存在", manage);
                Assert.DoesNotContain("外购线路", manage);
                Assert.Equal("501\t1\t501", Column(yes, "OperateState") + "\t" + Site.Sql("select OrdersGetState, OperatState from VtOrdersGet where OrdersCode = '" + yes + "'"));
                Assert.Contains(yes, Section(site.Get("/B2CResource/ResourceIndex"), "DisposalOrder"));

                // Confirming sets 503, leaves no active claim, logs the role's action and moves
                // the order from the processing list to CompleteOrder.
                site.Get("/B2CResource/ResourceYesExist?code=" + yes + "&url=/B2CResource/ResourceIndex");
                Assert.Equal("503", Column(yes, "OperateState"));
                Assert.Equal("0", Site.Sql("select count(*) from VtOrdersGet where OrdersCode = '" + yes + "' and OrdersGetState = 1"));
                Assert.Equal("资源角色:订单置为{资源确认存在}", LastRecord(yes));
                var after = site.Get("/B2CResource/ResourceIndex");
                Assert.Contains(yes, Section(after, "CompleteOrder"));
                Assert.DoesNotContain(yes, Section(after, "ProcessingOrdersList"));

                // The refusal path claims the order first. The dialog at state 105 shows a remark
                // field, and posting the remark returns "1", sets 504 and stores it as an interior
                // remark.
                site.Get("/B2CResource/OpenOrder?code=" + no + "&state=501");
                Assert.Contains("name=\"OperateContent\"", site.Get("/B2CResource/ResourceNOExist?code=" + no + "&state=105"));
                Assert.Equal("1", site.Post("/B2CResource/InsertResourRemark?OrderSource=1", Site.Form("OrdersCode", no, "OperateContent", "团已满")));
                Assert.Equal("504", Column(no, "OperateState"));
                Assert.Equal("团已满", Site.Sql("select OperateContent from VtInteriorRemark where OrdersCode = '" + no + "'"));
                Assert.Equal("资源角色:订单置为{资源不存在}", LastRecord(no));

                Assert.Contains(no, site.Post("/B2CResource/SearchOrder", Site.Form("OrdersCode", no, "PagedIndex", "1")));
                // A code that matches nothing shows a total of 0 rather than an error.
                Assert.Contains("共 0 条", site.Post("/B2CResource/SearchOrder", Site.Form("OrdersCode", "DD_NONE", "PagedIndex", "1")));
            }
        }

        [Fact]
        public void ResourceManagePageWarnsWithoutBoughtInLineAndAnotherEmployeesClaimLocksTheOrder()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("资源锁"), "2031-07-02", "2");
                var order = MemberOrder(site, product, "2031-07-02", Site.Unique("丙"));
                // With no resource-check row the manage page warns that no bought-in line resource
                // has been added.
                Assert.Contains("没有添加'外购线路'资源", site.Get("/B2CResource/OpenOrder?code=" + order + "&state=501"));

                var other = MemberOrder(site, product, "2031-07-02", Site.Unique("丁"));
                // An active claim row under another employee's id locks the order: opening it
                // shows who is handling it, and OperateState stays at 101 instead of moving to
                // 501.
                Site.Sql("insert into VtOrdersGet (OrdersCode, OrdersGetEmployee, CheckInDate, OrdersGetState, OperatState) values ('" + other + "', '00000000-0000-0000-0003-0000000000e2', now(), 1, 501)");
                Assert.Contains("正在被[同业销售员]处理", site.Get("/B2CResource/OpenOrder?code=" + other + "&state=501"));
                Assert.Equal("101", Column(other, "OperateState"));
            }
        }

        [Fact]
        public void RefundApprovalKeepsTheFeeReturnsTravelCardMoneyAndRefusalKeepsTheTotal()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("退款单"), "2031-07-03", "2");
                var approved = MemberOrder(site, product, "2031-07-03", Site.Unique("戊"));
                var refused = MemberOrder(site, product, "2031-07-03", Site.Unique("己"));
                // The member's account is found through the order's MemberId, since MemberOrder
                // here returns only the order code.
                var account = Site.Sql("select m.AccountId from VtOrders o join CrmMember m on m.MemberId = o.MemberId where o.OrdersCode = '" + approved + "'");
                Assert.NotEmpty(account);
                foreach (var order in new[] { approved, refused })
                    OPDeskTests.RequestRefund(site, order, 1000, 900, 100);
                // Run after the refund requests: the card balance is set to 10, the approved order
                // is given 50 of card money, and resource-check rows put both orders on the
                // resource desk.
                Site.Sql("update MemAccount set TravelCardBalance = 10 where AccountId = '" + account + "';"
                    + "update VtOrders set UseTravelCardBalance = 50 where OrdersCode = '" + approved + "';"
                    + "insert into VtResourceCheck (ResourceCheckCode, OrdersCode, ResourcesCode, ResourcesType, CreateDate) values ('" + approved + "R', '" + approved + "', 'ZY1', 4, now()), ('" + refused + "R', '" + refused + "', 'ZY1', 4, now())");

                // With a refund pending, the resource desk opens the order at state 505, and its
                // page links both approval at 509 and refusal at 510.
                Assert.Contains("/B2CResource/OpenOrder?code=" + approved + "&state=505", Section(site.Get("/B2CResource/ResourceIndex"), "ProcessingOrdersList"));
                var manage = site.Get("/B2CResource/OpenOrder?code=" + approved + "&state=505");
                Assert.Contains("ExamineOrder?code=" + approved + "&state=509", manage);
                Assert.Contains("ExamineOrder?code=" + approved + "&state=510", manage);

                // Approval keeps the 100 fee as TotalAccounts, pays out the request and marks the
                // check row 2. Only the order's card money goes back, 10 + 50 = 60, and
                // UseTravelCardBalance resets to 0. The order does not reach the OP desk's
                // completed list.
                var index = site.Get("/B2CResource/ExamineOrder?code=" + approved + "&state=509");
                Assert.Contains(approved, Section(index, "SettlementOrdersList"));
                Assert.Equal("509\t100.00\t0.00", Column(approved, "OperateState, TotalAccounts, UseTravelCardBalance"));
                Assert.Equal("1", Site.Sql("select PayoutState from VtRequestRefund where OrdersCode = '" + approved + "'"));
                Assert.Equal("2", Site.Sql("select CheckState from VtResourceCheck where OrdersCode = '" + approved + "'"));
                Assert.Equal("60.00", Site.Sql("select TravelCardBalance from MemAccount where AccountId = '" + account + "'"));
                Assert.Equal("50.00\t60.00", Site.Sql("select UsedCardPrice, AccountBalance from MemTravelCardExpendHistory where OrdersCode = '" + approved + "'"));
                Assert.Equal("资源审核完毕", LastRecord(approved));
                Assert.DoesNotContain(approved, site.Post("/OP/CompleteSetPage", Site.Form("PagedIndex", "1")));

                // Refusal, after the same claim, sets 510, marks PayoutState 2 and leaves
                // TotalAccounts at the full 1000.
                site.Get("/B2CResource/OpenOrder?code=" + refused + "&state=505");
                site.Get("/B2CResource/ExamineOrder?code=" + refused + "&state=510");
                Assert.Equal("510\t1000.00", Column(refused, "OperateState, TotalAccounts"));
                Assert.Equal("2", Site.Sql("select PayoutState from VtRequestRefund where OrdersCode = '" + refused + "'"));
                Assert.Equal("资源审核不通过", LastRecord(refused));
            }
        }

        [Fact]
        public void UnpaidCancelledOrderIsListedForClearingUntilClearingIsCancelled()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("清位单"), "2031-07-04", "2");
                var order = MemberOrder(site, product, "2031-07-04", Site.Unique("庚"));
                Assert.Contains("/B2CSubPage/CancelOrder?code=" + order + "&state=105&url=/B2C/OrderIndex", site.Get("/B2C/ManageOrder?code=" + order));
                // The order is never paid here; cancel type 2 returns to the order index instead
                // of the manage page.
                Assert.Contains("window.parent.location.href = '/B2C/OrderIndex'", site.Post("/B2CSubPage/CancelOrder?code=" + order + "&state=105&url=/B2C/OrderIndex", Site.Form("cancelType", "2", "reason", "资源不足")));
                // An unpaid cancellation gives OrderState 3 and OperateState 105 and offers no
                // refund link, yet the order is listed for clearing on the resource desk.
                Assert.Equal("3\t105", Column(order, "OrderState, OperateState"));
                Assert.DoesNotContain("发起退款", site.Get("/B2C/ManageOrder?code=" + order));
                Assert.Contains(order, Section(site.Get("/B2CResource/ResourceIndex"), "ClearBit"));
                // The page opened at 505 links to ClearBit; calling it sets 511 and drops the
                // order from the clearing list on the page it returns.
                Assert.Contains("/B2CResource/ClearBit?code=" + order, site.Get("/B2CResource/OpenOrder?code=" + order + "&state=505"));
                var index = site.Get("/B2CResource/ClearBit?code=" + order);
                Assert.DoesNotContain(order, Section(index, "ClearBit"));
                Assert.Equal("511", Column(order, "OperateState"));
            }
        }

        [Fact]
        public void SignDeskClaimsConfirmedOrdersAndSignsThemOff()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("签单"), "2031-07-05", "1");
                var order = MemberOrder(site, product, "2031-07-05", Site.Unique("辛"));
                var reviewed = MemberOrder(site, product, "2031-07-05", Site.Unique("壬"));
                // States are forced directly: 104 puts the first order in the sign desk's
                // processing list at 301, and 107 puts the second in OutGroupOrdersList at 304.
                Site.Sql("update VtOrders set OperateState = 104 where OrdersCode = '" + order + "'; update VtOrders set OperateState = 107 where OrdersCode = '" + reviewed + "'");

                Assert.Contains("/B2CSignOrder/SignOrderIndex", site.Get("/Home/Default"));
                var index = site.Get("/B2CSignOrder/SignOrderIndex");
                Assert.Contains("/B2CSignOrder/OpenOrder?code=" + order + "&state=301", Section(index, "ProcessingOrdersList"));
                Assert.Contains("/B2CSignOrder/OpenOrder?code=" + reviewed + "&state=304", Section(index, "OutGroupOrdersList"));

                // Opening at 301 claims the order, shows the receipt confirmation, and moves it to
                // DisposalOrder.
                var manage = site.Get("/B2CSignOrder/OpenOrder?code=" + order + "&state=301");
                Assert.Contains("签单处理订单", manage);
                Assert.Contains("确认收款", manage);
                Assert.Contains(order, Section(site.Get("/B2CSignOrder/SignOrderIndex"), "DisposalOrder"));

                // SingOK on the order opened at 301 sets 303, logs the finish and lists it under
                // CompleteOrder.
                var after = site.Get("/B2CSignOrder/SingOK?code=" + order);
                Assert.Equal("303", Column(order, "OperateState"));
                Assert.Equal("签单处理完成", LastRecord(order));
                Assert.Contains(order, Section(after, "CompleteOrder"));

                // The same SingOK on the order opened at 304 yields 100 and a different record, so
                // its result depends on the state the order was opened in.
                site.Get("/B2CSignOrder/OpenOrder?code=" + reviewed + "&state=304");
                Assert.Equal("304", Column(reviewed, "OperateState"));
                site.Get("/B2CSignOrder/SingOK?code=" + reviewed);
                Assert.Equal("100", Column(reviewed, "OperateState"));
                Assert.Equal("签单完毕", LastRecord(reviewed));
            }
        }

        [Fact]
        public void BigCustomerDeskListsSearchesShowsAndConfirmsBigCustomerOrders()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("大客户单"), "2031-07-06", "1");
                var linkMan = Site.Unique("癸");
                var orders = new List<string>();
                for (int i = 0; i < 2; i++)
                {
                    // Big-customer orders reuse the booking form with BigCustomerInfo added, and
                    // each must come back with OrderSource 5.
                    var code = site.Post("/Booking/AddBigCustomerOrder", Order(product, "2031-07-06", linkMan, "BigCustomerInfo", "某公司,KH000001,2")).Trim('"');
                    Assert.Equal("5", Column(code, "OrderSource"));
                    orders.Add(code);
                }
                // A member order under the same link man is absent from the index and from the
                // name search, showing the desk filters by order source, not by name.
                var member = MemberOrder(site, product, "2031-07-06", linkMan);

                Assert.Contains("/Bigcustomer/OrderIndex", site.Get("/Home/Default"));
                var index = site.Get("/Bigcustomer/OrderIndex");
                Assert.Contains("/Bigcustomer/OpenOrder?code=" + orders[0] + "&state=1001", Section(index, "ProcessingOrdersList"));
                Assert.DoesNotContain(member, index);

                var found = site.Post("/Bigcustomer/SearchOrder", Site.Form("LinkManName", linkMan, "PagedIndex", "1"));
                Assert.Contains(orders[0], found);
                Assert.Contains(orders[1], found);
                Assert.DoesNotContain(member, found);
                Assert.Contains("共 0 条", site.Post("/Bigcustomer/SearchOrder", Site.Form("LinkManName", "无此人", "PagedIndex", "1")));

                // Opening with IsNormalProcess=0 claims the order, keeps OperateState 1001, links
                // the confirm action and lists the order under DisposalOrder.
                var manage = site.Get("/Bigcustomer/OpenOrder?code=" + orders[0] + "&state=1001&IsNormalProcess=0");
                Assert.Contains("大客户处理订单", manage);
                Assert.Contains("/Bigcustomer/OkOrder?code=" + orders[0], manage);
                Assert.Equal("1001", Column(orders[0], "OperateState"));
                Assert.Contains(orders[0], Section(site.Get("/Bigcustomer/OrderIndex"), "DisposalOrder"));

                // OkOrder sets OperateState 1003 and OrderState 5, closes the newest claim row,
                // logs the confirmation and hands the order to the sign desk's processing list at
                // 301.
                var after = site.Get("/Bigcustomer/OkOrder?code=" + orders[0]);
                Assert.Equal("1003\t5", Column(orders[0], "OperateState, OrderState"));
                Assert.Equal("0\t1003", Site.Sql("select OrdersGetState, OperatState from VtOrdersGet where OrdersCode = '" + orders[0] + "' order by Id desc limit 1"));
                Assert.Equal("将订单置为{大客户外呼确认订单}", LastRecord(orders[0]));
                Assert.Contains(orders[0], Section(after, "CompleteOrder"));
                Assert.Contains("/B2CSignOrder/OpenOrder?code=" + orders[0] + "&state=301", Section(site.Get("/B2CSignOrder/SignOrderIndex"), "ProcessingOrdersList"));

                // The show page of the second order, never opened, still renders its code and link
                // man.
                var show = site.Get("/Bigcustomer/ShowOrder?code=" + orders[1]);
                Assert.Contains("<td id=\"code\">" + orders[1] + "</td>", show);
                Assert.Contains(linkMan, show);
            }
        }
    }
}
