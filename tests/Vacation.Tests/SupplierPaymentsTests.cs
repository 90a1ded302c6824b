/*
 * Exercises the supplier payment and insurance pages end to end against the running site. Each
 * test signs in, then builds its own supplier, contract, resource, product and costed member order
 * through CostedOrder. It then raises a payment request, either in total from the group charges
 * page or per order through supplier settlement, and drives the list, view, pay and print actions.
 * Results are checked both in the returned HTML and directly in the database through Site.Sql,
 * which also seeds rows and forces edge cases such as missing checks or past dates. Names come
 * from Site.Unique and each test uses its own departure date, so tests stay apart from each
 * other's data.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 供应商付款：团款请款、订单付款、团队付款、月结付款（单个与批量）、供应商退款、付款单与领款单打印；保险管理
    /// </summary>
    public class SupplierPaymentsTests
    {
        /// <summary>
        /// A supplier with a contract settling by settledType (银行、账号), a fixed resource of it (底价 成人 300 儿童 200),
        /// a product on line whose quota on the date carries that resource, and a member order of 2 adults and 1 child
        /// placed through booking, then costed by the settlement check page; returns the order code.
        /// </summary>
        private static string CostedOrder(Site site, string name, string date, int settledType, out string resource)
        {
            // The supplier code, supplier and linkman names, resource code and account number all
            // derive from name. This lets RequestInTotal, OrderRequest and Account find them again
            // from the name alone.
            var supplier = "GYS" + name;
            // The supplier and a type 2 linkman are inserted directly. The linkman's name and both
            // phone numbers are what the order payment view shows later.
            Site.Sql("insert into CrmSupplier (SupplierCode, SupplierName, ChargerName, CreateDate) values ('" + supplier + "', '供应商" + name + "', '赵经理', now());"
                + "insert into CrmSupplierLinkMan (SupplierLinkManCode, SupplierCode, LinkManName, LinkManType, Phone, Mobile, IsAvlid, CreateDate) values ('LX" + name + "', '" + supplier + "', '钱会计', 2, '0571-1234', '13800000000', 1, now())");
            // The contract goes through the site's own add action. Its bank and account reappear
            // later on the printed slip and in the supplier info.
            Assert.Contains("添加成功。", site.Post("/Contract/SupplierAddContract", SuppliersTests.Contract(supplier, 1, "合同" + name, 0, "2099-12-31", "a.doc",
                "Contract.SettledType", settledType.ToString(), "Contract.BankAccount", "工商银行", "Contract.SettledAccount", "供应商" + name, "Contract.SettledNum", Account(name))));
            resource = "ZY" + name;
            // This is a fixed resource with base prices of 300 per adult and 200 per child. For 2
            // adults and 1 child the cost is 2 × 300 + 1 × 200 = 800, the amount every request
            // below expects.
            Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, CurrencyType, ReservePrice, ChildrenPrice) values ('" + resource + "', '酒店" + name + "', '" + supplier + "', 1, 1, 1, 300, 200)");

            // The returned product code is what the booking form sends as line_id.
            var product = SupplierSettlementTests.ResourceProduct(site, name, date, resource);

            // A random eight-digit tail keeps each registration's mobile distinct from earlier
            // runs.
            var mobile = "139" + new Random().Next(10000000, 99999999);
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", "张三", "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            // The call screen is opened with the new member's mobile before the order is placed;
            // its page is not checked.
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            // The three visitor records match 2 adults and 1 child. The last part of PriceInfo,
            // 2500, is the team income that the team payment view later reports.
            var code = site.Post("/Booking/AddMemberOrder", Site.Form("line_id", product, "out_date", date, "user_num", "2", "children_num", "1", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0;王小五,1,1,310101201501011234,,2,0",
                "PriceInfo", "1000|500|0|2500", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
            // The answer comes back as a quoted string, hence the Trim above. An order code is DD
            // followed by eight digits.
            Assert.Matches("^DD\\d{8}$", code);
            // The page is not read; the VtResourceCheck row that the later queries and requests
            // use for this order exists after this visit.
            site.Get("/Supplier/SettlementCheck?code=" + code);
            return code;
        }

        private static string Account(string name)
        {
            // The last eight characters of a Site.Unique name are its random hex part. For a name
            // ending in 3f9a0c1e, the account is 62223f9a0c1e.
            return "6222" + name.Substring(name.Length - 8);
        }

        private static string Team(string order)
        {
            // Gives the order's team number as stored, or an empty string when no order has that
            // code.
            return Site.Sql("select TeamNum from VtOrders where OrdersCode = '" + order + "'");
        }

        /// <summary>The team payment requests of a supplier's costs, requested in total from the group charges page.</summary>
        private static string RequestInTotal(Site site, string name, int settledType, string jieSuanType = "2", string isGetMoney = "0", string answer = "请款成功！")
        {
            // The filter matches the supplier by name, with any validity (-1) and the given
            // settlement type. Because the answer must equal answer, a request that is meant to
            // fail can be asserted too.
            Assert.Equal(answer, site.Post("/GroupPayMentSupply/PayTotal", Site.Form("CrmSupplierModel.SupplierName", "供应商" + name, "CrmSupplierModel.IsAvlid", "-1",
                "CommContractModel.SettledType", settledType.ToString(), "VtResourceCheckModel.TeamNum", "", "VtResourceCheckModel.IsGetMoney", isGetMoney, "JieSuanType", jieSuanType, "ExchangeRate", "1")));
            // Gives every request code of the supplier, sorted and joined by newlines. With one
            // request this is that single code; with none it is empty.
            return Site.Sql("select ResourceDrawCode from VtResourceBalance where SupplierCode = 'GYS" + name + "' order by ResourceDrawCode");
        }

        /// <summary>The order's payable request through supplier settlement.</summary>
        private static string OrderRequest(Site site, string name, string order, string resource)
        {
            var check = Site.Sql("select ResourceCheckCode from VtResourceCheck where OrdersCode = '" + order + "'");
            // The result page is ignored; the request is found afterwards through its database
            // row. Money 800 matches the order's cost.
            site.Post("/Supplier/ResourceBalance", Site.Form("OrderModel.OrdersCode", order, "OrderModel.ResourceCheckCode", check, "OrderModel.ResourcesCode", resource,
                "OrderModel.SupplierCode", "GYS" + name, "OrderModel.SupplierName", "供应商" + name, "OrderModel.Exchange_rate", "1", "FinanceInOutMode", "2", "Money", "800"));
            // FinancingType 1 picks the payable request. The pay backs that OutResourceBalance
            // creates carry type 2.
            return Site.Sql("select ResourceDrawCode from VtResourceBalance where OrdersCode = '" + order + "' and FinancingType = 1");
        }

        /// <summary>A request with a row whose cost is gone fails to pay and stays unpaid; the row is then dropped.</summary>
        private static void FailsOnAMissingCheck(Site site, string payAction, string draw)
        {
            // The detail row points at a check code that no VtResourceCheck row has, so the
            // payment has to fail.
            Site.Sql("insert into VtResourceBalanceDetail (ResourceDrawCode, ResourceCheckCode) values ('" + draw + "', 'NO" + draw + "')");
            Assert.Equal("付款失败！", site.Post(payAction, Site.Form("code", draw)));
            // State 0 shows that the failed payment did not mark the request paid.
            Assert.Equal("0", Site.Sql("select DrawState from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
            // Removing the bad row lets the caller go on to pay the same request successfully.
            Site.Sql("delete from VtResourceBalanceDetail where ResourceCheckCode = 'NO" + draw + "'");
        }

        [Fact]
        public void GroupChargesAreListedAndRequestedInTotal()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("请款");
                string resource;
                var order = CostedOrder(site, name, "2031-08-01", 1, out resource);
                var team = Team(order);
                // The home menu must link to the charges list before the list is used.
                Assert.Contains("/GroupPayMentSupply/CheckList", site.Get("/Home/Default"));
                Assert.Contains("name=\"CrmSupplierModel.SupplierName\"", site.Get("/GroupPayMentSupply/CheckList"));

                // The list is queried by request state: 0 lists unrequested charges and 2 lists
                // requested ones, as the assertions below rely on.
                Func<string, string> list = state => site.Post("/GroupPayMentSupply/CheckList", Site.Form("CrmSupplierModel.SupplierName", "供应商" + name, "CrmSupplierModel.IsAvlid", "-1",
                    "CommContractModel.SettledType", "1", "VtResourceCheckModel.TeamNum", "", "VtResourceCheckModel.IsGetMoney", state, "pageIndex", "1", "pageSize", "10"));
                var page = list("0");
                Assert.Contains("<td>" + team + "</td>", page);
                Assert.Contains("<td>酒店" + name + "</td>", page);
                Assert.Contains("<td>未请款</td>", page);
                // 800.00 is 2 adults at 300 plus 1 child at 200.
                Assert.Contains("本次请款总额：800.00 人民币　成人 2　儿童 1", page);
                // With an empty JieSuanType the request is refused and no request row is written.
                // The charge stays listed as unrequested.
                Assert.Equal("", RequestInTotal(site, name, 1, "", "0", "请款失败！"));
                Assert.Contains("<td>" + team + "</td>", list("0"));

                var draw = RequestInTotal(site, name, 1);
                // A request code is 18 followed by eight digits.
                Assert.Matches("^18\\d{8}$", draw);
                // A second request with state -1 adds nothing; the query still returns only the
                // one code.
                Assert.Equal(draw, RequestInTotal(site, name, 1, "2", "-1"));
                // The expected columns, in order, are fund type 2, financing type 1, the team, the
                // resource, balance type 2, the amount 800.00 and state 0, meaning unpaid.
                Assert.Equal("2\t1\t" + team + "\t" + resource + "\t2\t800.00\t0", Site.Sql("select FundType, FinancingType, TeamNum, ResourceCode, BalanceType, DrawMoney, DrawState from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                // The order's check is now marked requested (2) and is linked to the request by
                // exactly one detail row.
                Assert.Equal("2\t1", Site.Sql("select IsGetMoney, (select count(*) from VtResourceBalanceDetail d where d.ResourceDrawCode = '" + draw + "' and d.ResourceCheckCode = c.ResourceCheckCode) from VtResourceCheck c where OrdersCode = '" + order + "'"));
                Assert.DoesNotContain("<td>" + team + "</td>", list("0"));
                Assert.Contains("<td>已请款</td>", list("2"));
            }
        }

        [Fact]
        public void OrderPaymentIsViewedAndPaid()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("订单付款");
                string resource;
                // Settlement type 4 gives the single-team settlement that the view reports below.
                var order = CostedOrder(site, name, "2031-08-02", 4, out resource);
                var draw = OrderRequest(site, name, order, resource);
                // State 0 lists pending requests. The same form is reused with state 1 at the end
                // to list paid ones.
                var form = Site.Form("ResourceBalanceModel.SupplierName", "供应商" + name, "ResourceBalanceModel.DrawState", "0", "PagedSetting.PagedIndex", "1", "PagedSetting.PagedSize", "10");
                var list = site.Post("/GroupPayMentOrder/InitPage", form);
                Assert.Contains("<td>" + draw + "</td>", list);
                Assert.Contains("<td>资源中转请款</td>", list);
                Assert.Contains("<td>待付</td>", list);

                var view = site.Get("/GroupPayMentOrder/InitViewPage?code=" + draw + "&back=0");
                Assert.Contains("订单付款单 " + draw, view);
                Assert.Contains("订单：" + order + "　产品：" + name, view);
                Assert.Contains("<td>酒店" + name + "</td>", view);
                Assert.Contains("结算方式：单团结算", view);
                Assert.Contains("<td>钱会计</td><td>0571-1234</td><td>13800000000</td>", view);
                // Deleting the supplier's contract checks that the view still renders when no
                // contract exists.
                Site.Sql("delete from CommContract where DistributorsCode = 'GYS" + name + "'");
                Assert.Contains("订单付款单 " + draw, site.Get("/GroupPayMentOrder/InitViewPage?code=" + draw + "&back=0"));

                // A second check of 100 is linked to the same request, so the payment has to cover
                // two checks.
                Site.Sql("insert into VtResourceCheck (ResourceCheckCode, OrdersCode, ResourcesCode, TotalPayable, CreateDate) values ('JC" + draw + "', '" + order + "', '" + resource + "', 100, now());"
                    + "insert into VtResourceBalanceDetail (ResourceDrawCode, OrdersCode, ResourceCheckCode) values ('" + draw + "', '" + order + "', 'JC" + draw + "')");
                Assert.Equal("付款成功！", site.Post("/GroupPayMentOrder/PayAction", Site.Form("code", draw, "drawMoney", "800")));
                Assert.Equal("1\t1", Site.Sql("select DrawState, ChargerId is not null from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                // Each check is credited with its own payable and marked paid (2): the original
                // 800.00 and the added 100.00, joined in id order.
                Assert.Equal("800.00 2,100.00 2", Site.Sql("select group_concat(concat(TotalPocket, ' ', BalanceState) order by Id) from VtResourceCheck where OrdersCode = '" + order + "'"));
                // Once paid, the request drops out of the pending list.
                Assert.DoesNotContain("<td>" + draw + "</td>", site.Post("/GroupPayMentOrder/InitPage", form));
                form["ResourceBalanceModel.DrawState"] = "1";
                Assert.Contains("<td>已付</td>", site.Post("/GroupPayMentOrder/InitPage", form));
            }
        }

        [Fact]
        public void PayingTwiceKeepsTheFirstPaymentAndAnUnknownRequestFails()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("重复付款");
                string resource;
                var order = CostedOrder(site, name, "2031-08-03", 4, out resource);
                var draw = OrderRequest(site, name, order, resource);
                Assert.Equal("付款成功！", site.Post("/GroupPayMentOrder/PayAction", Site.Form("code", draw, "drawMoney", "800")));
                // The first payment date is kept to show that the second payment changes nothing.
                var paid = Site.Sql("select BalanceDate from VtResourceBalance where ResourceDrawCode = '" + draw + "'");
                // The check is reset to unpaid so that any rerun of the payment would show up in
                // the check.
                Site.Sql("update VtResourceCheck set BalanceState = 0 where OrdersCode = '" + order + "'");
                Assert.Equal("付款成功！", site.Post("/GroupPayMentTeam/PayAction", Site.Form("code", draw)));
                // The repeat answers success, but the date is unchanged and the check stays at
                // 800.00 with state 0.
                Assert.Equal(paid, Site.Sql("select BalanceDate from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                Assert.Equal("800.00\t0", Site.Sql("select TotalPocket, BalanceState from VtResourceCheck where OrdersCode = '" + order + "'"));
                // A code that matches no request fails on both the order and the monthly pay
                // actions.
                Assert.Equal("付款失败！", site.Post("/GroupPayMentOrder/PayAction", Site.Form("code", "18999999999", "drawMoney", "1")));
                Assert.Equal("付款失败！", site.Post("/GroupPayMentMonth/PayAction", Site.Form("code", "18999999999")));
            }
        }

        [Fact]
        public void TeamPaymentShowsTheTeamAccountAndPaysTheCosts()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("团队付款");
                string resource;
                var order = CostedOrder(site, name, "2031-08-04", 4, out resource);
                var team = Team(order);
                var draw = RequestInTotal(site, name, 4);
                // Filters by the team, pending state and any financing type (-1).
                var list = site.Post("/GroupPayMentTeam/InitPage", Site.Form("ResourceBalanceModel.TeamNum", team, "ResourceBalanceModel.DrawState", "0", "ResourceBalanceModel.FinancingType", "-1", "PagedSetting.PagedIndex", "1"));
                Assert.Contains("<td>" + draw + "</td>", list);
                Assert.Contains("<td>签证请款</td>", list);

                var view = site.Get("/GroupPayMentTeam/InitViewPage?code=" + draw + "&back=0");
                Assert.Contains("团号：" + team + "　产品：" + name + "　出发日期：2031-08-04", view);
                // The income of 2500.00 comes from the order's PriceInfo, and the cost of 800.00
                // from the resource prices.
                Assert.Contains("团收入：2500.00　已收：0.00　团成本：800.00", view);
                // The team check whose code the view shows is read back from TeamCheck.
                var check = Site.Sql("select CheckCode from TeamCheck where TeamNum = '" + team + "'");
                Assert.Contains("单团核算：" + check, view);
                // Viewing also logged exactly one operation record with state 10 for the team.
                Assert.Equal("1", Site.Sql("select count(*) from TeamOperateRecord where TeamNum = '" + team + "' and OpState = 10"));
                // A second view must not add another team check.
                site.Get("/GroupPayMentTeam/InitViewPage?code=" + draw + "&back=0");
                Assert.Equal("1", Site.Sql("select count(*) from TeamCheck where TeamNum = '" + team + "'"));

                // The request first fails with a missing check and stays unpaid, then is paid
                // normally.
                FailsOnAMissingCheck(site, "/GroupPayMentTeam/PayAction", draw);
                Assert.Equal("付款成功！", site.Post("/GroupPayMentTeam/PayAction", Site.Form("code", draw)));
                Assert.Equal("1", Site.Sql("select DrawState from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                Assert.Equal("800.00\t2", Site.Sql("select TotalPocket, BalanceState from VtResourceCheck where OrdersCode = '" + order + "'"));
            }
        }

        [Fact]
        public void MonthlyPaymentsAreSummedAndPaidOneByOneOrInABatch()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("月结");
                string resource, resource2;
                var order = CostedOrder(site, name, "2031-08-05", 1, out resource);
                // The second supplier's name starts with the first one's, so a list filtered by
                // the first name shows both requests.
                var order2 = CostedOrder(site, name + "B", "2031-08-06", 1, out resource2);
                var draw = RequestInTotal(site, name, 1);
                var draw2 = RequestInTotal(site, name + "B", 1);
                var form = Site.Form("ResourceBalanceModel.SupplierName", "供应商" + name, "ResourceBalanceModel.PayType", "1", "ResourceBalanceModel.DrawState", "0", "ResourceBalanceModel.FinancingType", "-1", "PagedSetting.PagedIndex", "1");
                var list = site.Post("/GroupPayMentMonth/InitPage", form);
                Assert.Contains("<td>" + draw + "</td>", list);
                Assert.Contains("<td>" + draw2 + "</td>", list);
                // The product name, which equals name, appears as a column of the monthly list.
                Assert.Contains("<td>" + name + "</td>", list);
                // PayType 2 leaves out these requests, whose contract settles by type 1.
                form["ResourceBalanceModel.PayType"] = "2";
                Assert.DoesNotContain("<td>" + draw + "</td>", site.Post("/GroupPayMentMonth/InitPage", form));

                // Codes are sent comma-separated with a trailing comma. 800 + 800 gives the
                // 1600.00 total, with a yuan sign.
                Assert.Equal("￥1600.00", site.Post("/GroupPayMentMonth/GetSum", Site.Form("code", draw + "," + draw2 + ",")));
                var id = Site.Sql("select Id from VtResourceBalance where ResourceDrawCode = '" + draw + "'");
                var info = site.Get("/GroupPayMentMonth/GetSupplyInfo?id=" + id);
                Assert.Contains("<td width=\"30%\" >供应商" + name + "</td>", info);
                Assert.Contains("<td>月结</td>", info);
                Assert.Contains("<td>工商银行</td>", info);
                Assert.Contains("团队付款单 " + draw, site.Get("/GroupPayMentMonth/InitViewPage?code=" + draw));

                Assert.Equal("付款成功！", site.Post("/GroupPayMentMonth/PayAction", Site.Form("code", draw)));
                // Paying one request singly leaves the other one unpaid.
                Assert.Equal("1\t0", Site.Sql("select (select DrawState from VtResourceBalance where ResourceDrawCode = '" + draw + "'), (select DrawState from VtResourceBalance where ResourceDrawCode = '" + draw2 + "')"));
                // The batch includes the already paid first request, yet it still succeeds and
                // pays the second one.
                Assert.Equal("付款成功！", site.Post("/GroupPayMentMonth/PayActionList", Site.Form("code", draw + "," + draw2 + ",")));
                Assert.Equal("1\t800.00\t2", Site.Sql("select b.DrawState, c.TotalPocket, c.BalanceState from VtResourceBalance b join VtResourceCheck c on c.OrdersCode = '" + order2 + "' where b.ResourceDrawCode = '" + draw2 + "'"));
            }
        }

        [Fact]
        public void SupplierPayBackIsCollectedAndLowersTheOrderTotals()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("退款");
                string resource;
                var order = CostedOrder(site, name, "2031-08-07", 4, out resource);
                var check = Site.Sql("select ResourceCheckCode from VtResourceCheck where OrdersCode = '" + order + "'");
                // Each pay back is created through OutResourceBalance, then found as the order's
                // newest FinancingType 2 request. It is then linked by hand to the order's check.
                Func<string, string> payBack = money =>
                {
                    site.Post("/Supplier/OutResourceBalance", Site.Form("OrderModel.OrdersCode", order, "OrderModel.ResourceCheckCode", check, "OrderModel.ResourcesCode", resource,
                        "OrderModel.SupplierCode", "GYS" + name, "OrderModel.SupplierName", "供应商" + name, "OrderModel.Exchange_rate", "1", "OrderModel.SettledType", "4", "FinanceInOutMode", "1", "Money", money));
                    var code = Site.Sql("select max(ResourceDrawCode) from VtResourceBalance where OrdersCode = '" + order + "' and FinancingType = 2");
                    Site.Sql("insert into VtResourceBalanceDetail (ResourceDrawCode, OrdersCode, ResourceCheckCode) values ('" + code + "', '" + order + "', '" + check + "')");
                    return code;
                };
                var draw = payBack("150");
                var list = site.Post("/GroupPayBack/InitPage", Site.Form("ResourceBalanceModel.SupplierName", "供应商" + name, "ResourceBalanceModel.DrawState", "0", "PagedSetting.PagedIndex", "1"));
                Assert.Contains("<td>" + draw + "</td>", list);
                Assert.Contains("<td>收款</td>", list);
                var view = site.Get("/GroupPayBack/InitViewPage?code=" + draw);
                Assert.Contains("供应商退款单 " + draw, view);
                Assert.Contains("订单：" + order, view);
                // Both view lines are derived from the contract, which settles by type 4.
                Assert.Contains("对账方式：月结　结算方式：单团结算　币种：人民币", view);

                FailsOnAMissingCheck(site, "/GroupPayBack/PayAction", draw);
                Assert.Equal("付款成功！", site.Post("/GroupPayBack/PayAction", Site.Form("code", draw)));
                Assert.Equal("1", Site.Sql("select DrawState from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                // The order total and its first level-1 detail both read -150.00 after the 150 pay
                // back.
                Assert.Equal("-150.00\t-150.00", Site.Sql("select o.TotalPocket, d.TotalPocket from VtOrders o join VtOrdersDetail d on d.OrdersCode = o.OrdersCode and d.OrderDetailLevel = 1 where o.OrdersCode = '" + order + "' order by d.DetailId limit 1"));
                // Besides the hand-linked check, the request's other detail row is a check holding
                // 150.00 in state 2.
                Assert.Equal("150.00\t2", Site.Sql("select c.TotalPocket, c.BalanceState from VtResourceBalanceDetail d join VtResourceCheck c on c.ResourceCheckCode = d.ResourceCheckCode where d.ResourceDrawCode = '" + draw + "' and c.ResourceCheckCode <> '" + check + "'"));

                var team = payBack("50");
                // Setting fund type 2 on the second pay back checks that the view and the payment
                // handle that type too.
                Site.Sql("update VtResourceBalance set FundType = 2 where ResourceDrawCode = '" + team + "'");
                Assert.Contains("对账方式：月结　结算方式：单团结算　币种：人民币", site.Get("/GroupPayBack/InitViewPage?code=" + team));
                Assert.Equal("付款成功！", site.Post("/GroupPayBack/PayAction", Site.Form("code", team)));
                // The two pay backs add up: -150 - 50 = -200.00.
                Assert.Equal("-200.00", Site.Sql("select TotalPocket from VtOrders where OrdersCode = '" + order + "'"));
            }
        }

        [Fact]
        public void PaymentSlipsArePrintedOneByOneAndGroupedBySupplier()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("打印");
                string resource;
                CostedOrder(site, name, "2031-08-08", 1, out resource);
                var draw = RequestInTotal(site, name, 1);
                // A copy of the request with B appended to its code doubles the supplier's pending
                // amount. The grouped slip should then count 2 requests totalling 1600.00.
                Site.Sql("insert into VtResourceBalance (ResourceDrawCode, TeamNum, SupplierCode, SupplierName, BalanceType, BalanceDate, DrawMoney, CreatedBy, DrawDate, ResourceCode)"
                    + " select concat(ResourceDrawCode, 'B'), TeamNum, SupplierCode, SupplierName, BalanceType, BalanceDate, DrawMoney, CreatedBy, DrawDate, ResourceCode from VtResourceBalance where ResourceDrawCode = '" + draw + "'");

                var slip = site.Get("/GroupPayMentPrint/Print?ResourceDrawCode=" + draw);
                Assert.Contains("<td>" + draw + "</td>", slip);
                // The amount and its Chinese capital form sit side by side on the slip.
                Assert.Contains("<td id=\"money\">800.00</td><th>金额大写</th><td id=\"moneyBig\">捌佰元整</td>", slip);
                Assert.Contains("<td>转账</td><th>结算方式</th><td>月结</td>", slip);
                // The bank and account come from the contract, and the account is rebuilt here
                // with Account.
                Assert.Contains("<th>开户银行</th><td>工商银行</td><th>账号</th><td>" + Account(name) + "</td>", slip);
                Assert.Contains("<td>酒店" + name + "</td>", slip);

                var list = site.Post("/GroupPayMentPrint/BalanceListGroup", Site.Form("BalanceModel.SupplierName", "供应商" + name, "BalanceModel.PayType", "1", "BalanceModel.DrawState", "0", "pageIndex", "1", "pageSize", "10"));
                // The grouped row shows the count 2 and the sum 1600.00 in adjacent cells,
                // separated by a newline.
                Assert.Contains("<td>2</td>\n<td>1600.00</td>", list);
                Assert.Contains("<td>" + resource + "</td>", site.Ajax("/GroupPayMentPrint/InitBalanceListGroup?supplyName=" + Uri.EscapeDataString("供应商" + name)));
                // The print link is taken from the list's markup, and &amp; is turned back into &
                // before the link is requested.
                var link = Regex.Match(list, "href=\"(/GroupPayMentPrint/PrintGroup\\?[^\"]*)\"").Groups[1].Value.Replace("&amp;", "&");
                var group = site.Get(link);
                Assert.Contains("<td id=\"money\">1600.00</td><th>金额大写</th><td id=\"moneyBig\">壹仟陆佰元整</td>", group);
                Assert.Contains("<td>系统管理员</td>", group);
            }
        }

        [Fact]
        public void SlipAmountsReadInChineseCapitals()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("大写");
                var supplier = "GYS" + name;
                // No contract is made. The resource has type 3 and currency type 2, and the slip
                // below shows that currency.
                Site.Sql("insert into CrmSupplier (SupplierCode, SupplierName, CreateDate) values ('" + supplier + "', '供应商" + name + "', now());"
                    + "insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, CurrencyType, ReservePrice) values ('ZY" + name + "', '门票" + name + "', '" + supplier + "', 3, 1, 2, 10)");
                // Any employee serves as the creator named on the slip.
                var admin = Site.Sql("select EmployeeId from Employee limit 1");
                // PrintGroup is called directly with query values, so amounts that belong to no
                // request can be rendered.
                Func<string, string> print = money => site.Get("/GroupPayMentPrint/PrintGroup?SupplierName=" + Uri.EscapeDataString("供应商" + name) + "&SupplierCode=" + supplier
                    + "&DrawMoney=" + money + "&ResourceCode=ZY" + name + "&BalanceType=1&CreatedBy=" + admin);
                // The cases cover an inner zero (10010.25), a round amount, zero itself, and jiao
                // with no fen (20.50).
                Assert.Contains("id=\"moneyBig\">壹万零壹拾元贰角伍分<", print("10010.25"));
                Assert.Contains("id=\"moneyBig\">壹拾万元整<", print("100000"));
                Assert.Contains("id=\"moneyBig\">零元整<", print("0"));
                var slip = print("20.50");
                Assert.Contains("id=\"moneyBig\">贰拾元伍角整<", slip);
                Assert.Contains("<th>币种</th><td>美元</td>", slip);
                // Balance type 1 prints as cash, and with no contract the settlement column is
                // empty.
                Assert.Contains("<td>现金</td><th>结算方式</th><td></td>", slip);
            }
        }

        [Fact]
        public void TravellerInsurancesOfATeamAreSearchedAndSaved()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("保险");
                string resource;
                var order = CostedOrder(site, name, "2031-08-09", 4, out resource);
                var team = Team(order);
                // Two add-ons are saved: the insurance one should be offered for the team, and the
                // visa one should not.
                var insurance = InvoicesTests.SaveAddOn(site, "旅游意外险" + name, "2", "BM01");
                var visa = InvoicesTests.SaveAddOn(site, "签证" + name, "1", "BM03");
                Assert.Contains("/Insurances/SearchInsurance", site.Get("/Home/Default"));

                var teams = site.Post("/Insurances/SearchInsurance", Site.Form("TramNum", team, "TramState", "1", "PagedSetting.PagedIndex", "1"));
                Assert.Contains("<td>" + team + "</td>", teams);
                Assert.Contains("<td>2031-08-09</td>\n<td>3</td>", teams);

                var edit = site.Get("/Insurances/DetailInsurance?PayoutState=1&TeamNum=" + team + "&TramState=1");
                Assert.Contains("<option value=\"" + insurance + "\">旅游意外险" + name + "</option>", edit);
                Assert.DoesNotContain(visa, edit);
                // These are the traveller ids in id order, one for each visitor on the order.
                var ids = Site.Sql("select group_concat(TravellerId order by TravellerId) from VtOrdersTraveller where OrdersCode = '" + order + "'").Split(',');
                Assert.Equal(3, ids.Length);
                // The third traveller gets -1, which leaves them without an insurance row.
                var form = Site.Form("TramNum", team, "TramState", "1",
                    "TravellerInsuranceList[0].TravellerId", ids[0], "TravellerInsuranceList[0].SubjoinProductCode", insurance, "TravellerInsuranceList[0].InsuranceNo", "P001",
                    "TravellerInsuranceList[1].TravellerId", ids[1], "TravellerInsuranceList[1].SubjoinProductCode", insurance, "TravellerInsuranceList[1].InsuranceNo", "P002",
                    "TravellerInsuranceList[2].TravellerId", ids[2], "TravellerInsuranceList[2].SubjoinProductCode", "-1", "TravellerInsuranceList[2].InsuranceNo", "");
                Assert.Contains("<td>" + team + "</td>", site.Post("/Insurances/SaveTravellerInsurance", form));
                // Only the two insured travellers are saved. The batch client prints tabs escaped
                // as \t, and these are turned back into tabs before the comparison.
                Assert.Equal(insurance + "\tP001," + insurance + "\tP002", Site.Sql("select group_concat(concat(SubjoinProductCode, '\\t', InsuranceNo) order by TravellerId) from VtTravellerInsurance where OrdersCode = '" + order + "'").Replace("\\t", "\t"));

                var detail = site.Get("/Insurances/DetailInsurance?PayoutState=0&TeamNum=" + team + "&TramState=1");
                Assert.Contains("<td>张三</td><td>310101199001011234</td><td>旅游意外险" + name + "</td><td>P001</td>", detail);
                Assert.Contains("<td>王小五</td><td>310101201501011234</td><td></td><td></td>", detail);
                // Filtering by the product lists only travellers insured with it.
                var only = site.Post("/Insurances/SearchDetail", Site.Form("TramNum", team, "TramState", "1", "payoutState", "0", "SubjoinProductCode", insurance));
                Assert.Contains("<td>李四</td>", only);
                Assert.DoesNotContain("<td>王小五</td>", only);

                // Clearing the second traveller and renumbering the first replace the saved rows,
                // so only P009 remains.
                form["TravellerInsuranceList[1].SubjoinProductCode"] = "-1";
                form["TravellerInsuranceList[0].InsuranceNo"] = "P009";
                site.Post("/Insurances/SaveTravellerInsurance", form);
                Assert.Equal("P009", Site.Sql("select group_concat(InsuranceNo) from VtTravellerInsurance where OrdersCode = '" + order + "'"));
            }
        }

        [Fact]
        public void InsuranceTeamsAreFormedOrDepartedByTheirDate()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("出团");
                string resource;
                var order = CostedOrder(site, name, "2031-08-10", 4, out resource);
                var team = Team(order);
                // Judging by the updated leave date below, state 1 finds teams that have not left
                // yet and state 2 finds teams that have departed.
                Func<string, string> search = state => site.Post("/Insurances/SearchInsurance", Site.Form("TramNum", team, "TramState", state, "PagedSetting.PagedIndex", "1"));
                Assert.Contains("<td>" + team + "</td>", search("1"));
                Assert.DoesNotContain("<td>" + team + "</td>", search("2"));
                // Moving the leave date three days into the past moves the team from the state 1
                // search to the state 2 search.
                Site.Sql("update TeamGroup set LeaveDate = date_sub(curdate(), interval 3 day) where TramNum = '" + team + "'");
                Assert.DoesNotContain("<td>" + team + "</td>", search("1"));
                Assert.Contains("<td>" + team + "</td>", search("2"));
            }
        }
    }
}
