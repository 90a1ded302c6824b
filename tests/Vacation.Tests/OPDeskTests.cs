/*
 * Drives the OP order desk and the hot-order pages end to end over HTTP as a signed-in user,
 * checking both the rendered pages and the rows read back through Site.Sql. Each test builds its
 * own data with three helpers that must run in order. OnLineProduct puts a product on sale with a
 * one-day B2C quota. MemberOrder registers a member and books two adults through the call-centre
 * path. RequestRefund pays, cancels and asks for a refund on that order. Unique names and random
 * mobiles keep one run's rows apart from another's, so asserting on a code or name finds only this
 * test's order.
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
    /// OP 订单台（退款审核与旅游卡退款）与热卖订单：订单经预订下单
    /// </summary>
    public class OPDeskTests
    {
        /// <summary>
        /// Shared by every test in the class; Random is not thread-safe and xUnit may run test
        /// classes in parallel, so draws from it are taken under a lock.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>A product on line with a B2C channel and quota for one day; returns its code.</summary>
        private static string OnLineProduct(Site site, string name, string date, decimal price)
        {
            // The product form goes as multipart, each value a UTF-8 text part whose name is the
            // key wrapped in quotes as a Content-Disposition name is written.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", name,
                "Type", "2", "ProductType", "1", "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "集合时间：出发前一天通知"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The new product code is read from the saved page's element with id code; if the
            // pattern is absent the group value is empty and the later calls run with that empty
            // code.
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            // Only channel type 1 is created here, so the product gets one channel and one quota;
            // the code the server generated for it is read back from HotChannels because the save
            // response is not parsed.
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", "1", "RewardMoney", "0"));
            var channelCode = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = 1");
            // Start and end are the same day, so quota 20 exists for that departure only; the
            // child price is half the adult price, for example 500 gives 250.
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channelCode, "StartDate", date, "EndDate", date,
                "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", price.ToString(), "QuotaModel.ChildSellPrice", (price / 2).ToString(), "QuotaModel.StorePrice", "0"));
            // One form drives all three steps, which have to stay in this order: submitted for
            // audit, audited, then set on line.
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return code;
        }

        /// <summary>A member registered and calling in (screen-pop), who books two adults; returns the order code and the member's account.</summary>
        private static string[] MemberOrder(Site site, string product, string date, decimal price, string name)
        {
            string mobile;
            // "139" plus a draw from 10000000 to 99999998 always makes an 11-digit mobile, since
            // the upper bound of Next is exclusive.
            lock (Numbers) mobile = "139" + Numbers.Next(10000000, 99999999);
            // Registration has to report success, so a clashing mobile or a failed save stops the
            // test here rather than later at booking.
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", name, "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            // The call-in screen for this mobile is opened before booking, so the order that
            // follows is taken for the caller now on screen.
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            // PriceInfo reads adult|child|0|total for two adults: at 500 it is 500|250|0|1000. The
            // reply is a JSON string, so its surrounding quotes are trimmed off.
            var code = site.Post("/Booking/AddMemberOrder", Site.Form("line_id", product, "out_date", date, "user_num", "2", "children_num", "0", "old_num", "0",
                "tourist_info", name + "," + mobile, "visitor_info", name + ",1,1,310101199001011234," + mobile + ",1,0", "PriceInfo", price + "|" + price / 2 + "|0|" + price * 2,
                "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            // Index 0 is the order code and index 1 the member's AccountId, found through the
            // random mobile that only this member has.
            return new[] { code, Site.Sql("select AccountId from CrmMember where Mobile = '" + mobile + "'") };
        }

        /// <summary>The order paid through the receipt dialog, then cancelled and its refund (fee) requested through the follow-up page's dialogs.</summary>
        internal static void RequestRefund(Site site, string code, decimal paid, decimal refund, decimal fee)
        {
            // Records the paid sum first; the refund request dialog is reached only on a paid
            // order, as an unpaid cancelled order offers no refund link.
            site.Post("/OrderManage/SaveSum", Site.Form("code", code, "sum", paid.ToString(), "financeInOutMode", "2"));
            // The cancel dialog URL exactly as the manage page renders it, carrying state 105 and
            // a return URL back to the same manage page.
            var cancel = "/B2CSubPage/CancelOrder?code=" + code + "&state=105&url=/B2C/ManageOrder?code=" + code;
            Assert.Contains(cancel, site.Get("/B2C/ManageOrder?code=" + code));
            // Loading the dialog must offer the guest-cancel reason; posting cancel type 1 answers
            // with script that sends the parent frame back to the manage page.
            Assert.Contains("<option value=\"1\">客人取消</option>", site.Get(cancel));
            Assert.Contains("window.parent.location.href = '/B2C/ManageOrder?code=" + code + "'", site.Post(cancel, Site.Form("cancelType", "1", "reason", "行程有变")));
            // The refund dialog link appears on the manage page only once the order is cancelled;
            // RefundType 2 is then posted with the refund and fee, leaving the request at
            // PayoutState 0.
            var request = "/B2CSubPage/RequestRefundment?code=" + code + "&url=/B2C/OrderIndex";
            Assert.Contains(request, site.Get("/B2C/ManageOrder?code=" + code));
            site.Post(request, Site.Form("RefundType", "2", "RefundMoney", refund.ToString(), "ProcedureFee", fee.ToString(), "Reason", "行程取消"));
        }

        /// <summary>
        /// Cuts the page from the given h2 heading up to the next h2. The title has to be present
        /// and followed by another h2: otherwise start or end is -1 and Substring throws.
        /// </summary>
        private static string Section(string page, string title)
        {
            var start = page.IndexOf("<h2>" + title + "</h2>");
            var end = page.IndexOf("<h2>", start + 1);
            return page.Substring(start, end - start);
        }

        [Fact]
        public void OPDeskClaimsAnOrderAndApprovesItsRefundToTheTravelCard()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/OP/OPOrderIndex", site.Get("/Home/Default"));
                var product = OnLineProduct(site, Site.Unique("OP退款"), "2031-09-01", 500);
                var order = MemberOrder(site, product, "2031-09-01", 500, Site.Unique("退款人"));
                var code = order[0];
                // A starting card balance of 100 is set directly, so the refund credit later shows
                // up as a plain sum.
                Site.Sql("update MemAccount set TravelCardBalance = 100 where AccountId = '" + order[1] + "'");
                // paid 1000, refund 980, fee 50: 20 of the fee is covered, 30 is taken from the refund
                RequestRefund(site, code, 1000, 980, 50);

                // After RequestRefund the order is cancelled with OrderState 3 and OperateState
                // 106, carries the dialog's reason, and the request waits for payout with
                // PayoutState 0.
                Assert.Equal("3\t106\t1\t行程有变", Site.Sql("select o.OrderState, o.OperateState, c.CancelType, c.Reason from VtOrders o join VtCancelOrder c on c.OrdersCode = o.OrdersCode where o.OrdersCode = '" + code + "'"));
                Assert.Equal("2\t980.00\t50.00\t0", Site.Sql("select RefundType, RefundMoney, ProcedureFee, PayoutState from VtRequestRefund where OrdersCode = '" + code + "'"));
                Assert.Equal("发起退款请求{部分退款 980.00，手续费 50.00}", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + code + "' order by Id desc limit 1"));
                // The order waits in the pending section behind an open link at state 701, and the
                // search by its code finds it as well.
                Assert.Contains("/OP/OpenOrder?code=" + code + "&state=701", Section(site.Get("/OP/OPOrderIndex"), "待处理订单"));
                Assert.Contains(code, site.Post("/OP/SearchOrder", Site.Form("OrdersCode", code, "PagedIndex", "1")));

                // Opening the order claims it: OperateState becomes 701, it appears in the section
                // of orders handled by this user and in its paged list, and it leaves the pending
                // section.
                var manage = site.Get("/OP/OpenOrder?code=" + code + "&state=701");
                Assert.Contains("OP订单处理 " + code, manage);
                Assert.Contains("<td>980.00</td>", manage);
                Assert.Contains("审核通过</a>", manage);
                Assert.Equal("701", Site.Sql("select OperateState from VtOrders where OrdersCode = '" + code + "'"));
                var index = site.Get("/OP/OPOrderIndex");
                Assert.Contains(code, Section(index, "我处理的订单"));
                Assert.Contains(code, site.Post("/OP/DisposalOrderSetPage", Site.Form("PagedIndex", "1")));
                Assert.DoesNotContain(code, Section(index, "待处理订单"));

                // ExamineOrder at state 703 approves. The fee of 50 becomes TotalAccounts and the
                // request is paid out. The card gets 980 − 30 = 950, so 100 + 950 = 1050, which is
                // also written to the expend history with product type 1.
                var after = site.Get("/OP/ExamineOrder?code=" + code + "&state=703");
                Assert.Contains(code, Section(after, "已完成订单"));
                Assert.Contains(code, site.Post("/OP/CompleteSetPage", Site.Form("PagedIndex", "1")));
                Assert.Equal("703\t50.00", Site.Sql("select OperateState, TotalAccounts from VtOrders where OrdersCode = '" + code + "'"));
                Assert.Equal("1", Site.Sql("select PayoutState from VtRequestRefund where OrdersCode = '" + code + "'"));
                Assert.Equal("1050.00", Site.Sql("select TravelCardBalance from MemAccount where AccountId = '" + order[1] + "'"));
                Assert.Equal("1\t950.00\t1050.00", Site.Sql("select ProductType, UsedCardPrice, AccountBalance from MemTravelCardExpendHistory where OrdersCode = '" + code + "'"));
                Assert.Equal("OP完毕", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + code + "' order by Id desc limit 1"));
            }
        }

        [Fact]
        public void RefundApprovalTotalsFollowTheFee()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("OP审核"), "2031-09-02", 400);
                var covered = MemberOrder(site, product, "2031-09-02", 400, Site.Unique("足额"));
                var free = MemberOrder(site, product, "2031-09-02", 400, Site.Unique("免费"));
                var refused = MemberOrder(site, product, "2031-09-02", 400, Site.Unique("拒绝"));
                // paid 800, refund 600, fee 100: the 200 kept covers the fee, all 600 goes back
                RequestRefund(site, covered[0], 800, 600, 100);
                RequestRefund(site, free[0], 800, 800, 0);
                RequestRefund(site, refused[0], 800, 700, 20);

                // Only the covered and free orders are approved, and each has to be opened, which
                // claims it, before ExamineOrder is called.
                foreach (var o in new[] { covered, free })
                {
                    site.Get("/OP/OpenOrder?code=" + o[0] + "&state=701");
                    site.Get("/OP/ExamineOrder?code=" + o[0] + "&state=703");
                }
                // The covered member starts at 0, so the balance becomes 600 and the 100 fee stays
                // as TotalAccounts; the free order has no fee, so UsedCardPrice and the new
                // balance are both the full 800.
                Assert.Equal("600.00", Site.Sql("select TravelCardBalance from MemAccount where AccountId = '" + covered[1] + "'"));
                Assert.Equal("100.00", Site.Sql("select TotalAccounts from VtOrders where OrdersCode = '" + covered[0] + "'"));
                Assert.Equal("800.00\t800.00", Site.Sql("select UsedCardPrice, AccountBalance from MemTravelCardExpendHistory where OrdersCode = '" + free[0] + "'"));

                // Opening and then examining at state 702 refuses. The order still lands among
                // completed ones, the request gets PayoutState 2 and OperateState is 702. No card
                // money or expend history is written.
                site.Get("/OP/OpenOrder?code=" + refused[0] + "&state=701");
                var page = site.Get("/OP/ExamineOrder?code=" + refused[0] + "&state=702");
                Assert.Contains(refused[0], Section(page, "已完成订单"));
                Assert.Equal("2", Site.Sql("select PayoutState from VtRequestRefund where OrdersCode = '" + refused[0] + "'"));
                Assert.Equal("702", Site.Sql("select OperateState from VtOrders where OrdersCode = '" + refused[0] + "'"));
                Assert.Equal("0.00", Site.Sql("select TravelCardBalance from MemAccount where AccountId = '" + refused[1] + "'"));
                Assert.Equal("0", Site.Sql("select count(*) from MemTravelCardExpendHistory where OrdersCode = '" + refused[0] + "'"));
            }
        }

        [Fact]
        public void OPSearchFiltersByProductAndDatesAndAnEmptySearchSaysSo()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("OP查询");
                var product = OnLineProduct(site, name, "2031-09-03", 300);
                var code = MemberOrder(site, product, "2031-09-03", 300, Site.Unique("查询人"))[0];
                // The two date fields bound the departure day: a range on that day finds the
                // order, while a range that starts the day after leaves it out.
                Assert.Contains(code, site.Post("/OP/SearchOrder", Site.Form("ProduceName", name, "CreateDate3", "2031-09-03", "CreateDate4", "2031-09-03", "PagedIndex", "1")));
                Assert.DoesNotContain(code, site.Post("/OP/SearchOrder", Site.Form("ProduceName", name, "CreateDate3", "2031-09-04", "CreateDate4", "2031-09-05", "PagedIndex", "1")));
                // An unknown order code yields the no-match text rather than an empty table.
                Assert.Contains("没有符合条件的订单", site.Post("/OP/SearchOrder", Site.Form("OrdersCode", "无此订单", "PagedIndex", "1")));
            }
        }

        [Fact]
        public void HotOrdersAreSearchedListedAndTakeInteriorRemarks()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("热卖");
                var product = OnLineProduct(site, name, "2031-09-04", 600);
                var person = Site.Unique("热卖人");
                var code = MemberOrder(site, product, "2031-09-04", 600, person)[0];

                var found = site.Get("/HotOrder/SearchOrder?OrdersCode=" + code);
                // A search by code returns one row of code, product name, adult price and a person
                // count of 2 for the two adults booked, and shows the order as new.
                Assert.Contains("<td>" + code + "</td><td>" + name + "</td><td>成人 600.00</td><td>2</td>", found);
                Assert.Contains("<td>新订单</td>", found);
                // The contact-name search through Ajax finds the order, while adding an OrderState
                // filter of 5 leaves the new order out.
                Assert.Contains(code, site.Ajax("/HotOrder/SearchOrder?LinkManName=" + Site.Q(person)));
                Assert.DoesNotContain(code, site.Get("/HotOrder/SearchOrder?OrdersCode=" + code + "&OrderState=5"));
                Assert.Contains("没有符合条件的订单", site.Get("/HotOrder/SearchOrder?OrdersCode=" + Site.Q("无此订单")));

                // The order also shows on the first page of the full list and in a POST search by
                // product name.
                Assert.Contains(code, site.Get("/HotOrder/OrderList?PagedIndex=1"));
                Assert.Contains(code, site.Post("/HotOrder/SearchOrder", Site.Form("ProduceName", name, "PagedIndex", "1")));

                var remark = Site.Unique("请核对护照");
                // The reply echoes the remark, and exactly one VtInteriorRemark row is stored for
                // it; the detail page then shows both the person and the remark.
                Assert.Contains(remark, site.Post("/HotOrder/AddInteriorRemark", Site.Form("OrdersCode", code, "OperateContent", remark)));
                Assert.Equal("1", Site.Sql("select count(*) from VtInteriorRemark where OrdersCode = '" + code + "' and OperateContent = '" + remark + "'"));
                var detail = site.Get("/HotOrder/OrderDetail?OrdersCode=" + code);
                Assert.Contains(person, detail);
                Assert.Contains(remark, detail);
                // An unknown code on the detail page gives the no-order text.
                Assert.Contains("没有此订单", site.Get("/HotOrder/OrderDetail?OrdersCode=" + Site.Q("无此订单")));
            }
        }
    }
}
