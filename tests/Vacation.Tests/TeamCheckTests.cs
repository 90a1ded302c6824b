/*
 * Drives the single-team accounting screens over HTTP and checks both the rendered pages and the
 * database rows behind them. Each test books two member orders onto one team through Team and
 * Order. It then opens the team's accounting once, which creates the check code and one fixed cost
 * row per order. After that it works income lines, costs, payment requests or the approval states.
 * State needs the accounting to exist, because it reads the check code from TeamCheck before
 * posting. Cell pulls single values out of the pages by element id, so the assertions compare
 * formatted text such as 3500.00.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 单团核算：做核算、OP/产品经理/财务列表与审核状态、团子订单（收入与扣减）、固定与非固定成本、请款
    /// </summary>
    public class TeamCheckTests
    {
        /// <summary>
        /// Shared by every call of Order. The lock there keeps tests running at the same time from
        /// drawing from this Random together, since Random instances do not support simultaneous
        /// use.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// A fixed resource (底价 成人 300 儿童 200) on the B2C quota of a product on line for the date, and two member orders
        /// booked on it: 2 adults and 1 child (2500), 1 adult (1000); returns the team, the orders in first, second.
        /// </summary>
        private static string Team(Site site, string name, string date, out string first, out string second, out string resource)
        {
            // Supplier and resource codes are built from the caller's unique name, so each test
            // gets its own rows and its own costs.
            var supplier = "GYS" + name;
            Site.Sql("insert into CrmSupplier (SupplierCode, SupplierName, CreateDate) values ('" + supplier + "', '供应商" + name + "', now())");
            resource = "ZY" + name;
            // The resource code is handed back through resource, because the cost and payment
            // tests address the fixed rows of this resource by it.
            Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, IsValid, CurrencyType, Exchange_rate, ReservePrice, ChildrenPrice) values ('" + resource + "', '酒店" + name + "', '" + supplier + "', 1, 1, 2, 1, 1, 300, 200)");
            var product = SupplierSettlementTests.ResourceProduct(site, name, date, resource);
            // PriceInfo ends with the order total. The first order is 2×1000 for adults + 500 for
            // the child = 2500, and the second is 1000. Together they make the 3500 the accounting
            // shows as income.
            first = Order(site, product, date, "2", "1", "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0;王小五,1,1,310101201501011234,,2,0", "1000|500|0|2500");
            second = Order(site, product, date, "1", "0", "赵六,1,1,310101198801011234,13900000003,1,0", "1000|500|0|1000");
            // Both orders share product and date, so they must land on the same team. The
            // assertion stops a test at once if they do not.
            var team = Site.Sql("select TeamNum from VtOrders where OrdersCode = '" + first + "'");
            Assert.Equal(team, Site.Sql("select TeamNum from VtOrders where OrdersCode = '" + second + "'"));
            return team;
        }

        /// <summary>
        /// Registers a fresh member with a random mobile and opens the call screen for that mobile.
        /// It then books the given adults, children and visitor list on the product and date, and
        /// returns the DD code the booking answers with.
        /// </summary>
        private static string Order(Site site, string product, string date, string adults, string children, string visitors, string price)
        {
            string mobile;
            // A random eight-digit tail means every call registers a new member instead of meeting
            // an existing mobile.
            lock (Numbers) mobile = "139" + Numbers.Next(10000000, 99999999);
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", "张三", "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            // The booking answers with a quoted string, so the double quotes are trimmed before
            // the format check.
            var code = site.Post("/Booking/AddMemberOrder", Site.Form("line_id", product, "out_date", date, "user_num", adults, "children_num", children, "old_num", "0",
                "tourist_info", "张三," + mobile, "visitor_info", visitors, "PriceInfo", price, "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>
        /// Takes the text between the element with the given id and the next tag. When no such
        /// element exists, the failed match yields an empty value rather than throwing, so the
        /// later equality check is what fails.
        /// </summary>
        private static string Cell(string page, string id)
        {
            return Regex.Match(page, "id=\"" + id + "\">([^<]*)<").Groups[1].Value;
        }

        /// <summary>
        /// Asks to move the team's accounting from state ago to state. The server leaves the state
        /// alone when ago no longer matches it, which the approval test relies on. The team must
        /// already have a TeamCheck row, so the accounting has to be opened first.
        /// </summary>
        private static string State(Site site, string team, int state, int ago, string remark, string backReasons = "")
        {
            var check = Site.Sql("select CheckCode from TeamCheck where TeamNum = '" + team + "'");
            return site.Post("/TeamCheck/UpdateTeamGroupState", Site.Form("code", team, "state", state.ToString(), "ApprovalStatusAgo", ago.ToString(), "teamCheckCode", check, "remark", remark, "backReasons", backReasons));
        }

        /// <summary>
        /// Opening the accounting works out counts and money from the two orders: 4 travellers (3
        /// adults, 1 child), income 3500, and gross 3500 − 1100 = 2400.
        /// </summary>
        [Fact]
        public void OpeningATeamsAccountingMakesItOnceWithTheTeamsIncomeCostsAndGrossProfit()
        {
            using (var site = Site.SignedIn())
            {
                string first, second, resource;
                var team = Team(site, Site.Unique("核算"), "2031-07-01", out first, out second, out resource);
                var page = site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                Assert.Matches("^TC\\d{8}$", Cell(page, "checkCode"));
                Assert.Equal("4", Cell(page, "totalNum"));
                Assert.Equal("3/1/0/0", Cell(page, "peopleNums"));
                Assert.Equal("3500.00", Cell(page, "teamTotalAccounts"));
                // fixed costs from the quota's resource: 300×2 + 200 and 300
                Assert.Equal("1100.00/0.00", Cell(page, "teamTotalPayable"));
                Assert.Equal("2400.00", Cell(page, "teamGross"));
                // The part after the slash is gross per traveller: 2400 / 4 = 600.
                Assert.Equal("600.00", Regex.Match(page, "id=\"rateGross\">[^/]*/([^<]*)<").Groups[1].Value);
                Assert.Equal("未提交", Cell(page, "approvalStatus"));
                // Reads one fixed cost row per order, sorted by order code: 800 for the first
                // order and 300 for the second.
                Assert.Equal("800.00\t300.00", Site.Sql("select TotalPayable from VtResourceCheck where TeamNum = '" + team + "' and IsFixed = 1 order by OrdersCode").Replace("\n", "\t"));

                // Opening again through the OP page must reuse the existing accounting. There is
                // still one TeamCheck row and there are still two cost rows, not a second set.
                site.Get("/TeamCheck/ModifyTeamCheckOp?code=" + team);
                Assert.Equal("1", Site.Sql("select count(*) from TeamCheck where TeamNum = '" + team + "'"));
                Assert.Equal("2", Site.Sql("select count(*) from VtResourceCheck where TeamNum = '" + team + "'"));
            }
        }

        /// <summary>
        /// Walks one accounting through submit (0→1), product manager return (1→3), resubmit (3→1)
        /// and approval (1→2). It then sends a stale return, which is ignored, and ends with
        /// finance approval (2→4). At each step it checks which list shows the team.
        /// </summary>
        [Fact]
        public void AccountingsMoveFromOpToProductManagerToFinanceThroughApprovalStates()
        {
            using (var site = Site.SignedIn())
            {
                var home = site.Get("/Home/Default");
                Assert.Contains("/TeamCheck/SerachTeamCheck?isRole=1", home);
                Assert.Contains("/TeamCheck/SerachTeamCheckByFinance?isRole=0", home);
                string first, second, resource;
                var team = Team(site, Site.Unique("审核"), "2031-07-02", out first, out second, out resource);
                // The isRole=1 list shows the team before its accounting is even opened. The
                // isRole=0 list shows it only after submission.
                Assert.Contains(">" + team + "<", site.Get("/TeamCheck/SerachTeamCheck?isRole=1&TeamGroupModel.TramNum=" + team));
                site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                Assert.DoesNotContain(">" + team + "<", site.Get("/TeamCheck/SerachTeamCheck?isRole=0&TeamGroupModel.TramNum=" + team));

                // The accepted submission answers with the quoted string dd.
                Assert.Equal("\"dd\"", State(site, team, 1, 0, "请审核"));
                Assert.Contains(">" + team + "<", site.Get("/TeamCheck/SerachTeamCheck?isRole=0&TeamGroupModel.TramNum=" + team));
                Assert.Contains(">" + team + "<", site.Get("/TeamCheck/SerachTeamCheckPage?isRole=0&TeamGroupModel.TramNum=" + team + "&TeamGroupModel.ApprovalStatus=1"));
                Assert.DoesNotContain(">" + team + "<", site.Get("/TeamCheck/SerachTeamCheckByFinance?isRole=0&TeamGroupModel.TramNum=" + team));

                var pm = site.Get("/TeamCheck/CheckModifyTeamCheck?code=" + team);
                Assert.Contains("value=\"审核通过\"", pm);
                // The return carries backReasons 2, which the finance page later shows as 成本有误
                // beside the remark.
                State(site, team, 3, 1, "成本不全", "2");
                Assert.Equal("3", Site.Sql("select ApprovalStatus from TeamGroup where TramNum = '" + team + "'"));
                State(site, team, 1, 3, "已补成本");
                State(site, team, 2, 1, "同意");
                // a change from a state the team is no longer in is not made
                State(site, team, 3, 1, "晚到的退回");
                Assert.Equal("2", Site.Sql("select ApprovalStatus from TeamGroup where TramNum = '" + team + "'"));

                // Only once the team reaches state 2 does it appear on the finance list.
                Assert.Contains(">" + team + "<", site.Get("/TeamCheck/SerachTeamCheckByFinance?isRole=0&TeamGroupModel.TramNum=" + team));
                var finance = site.Get("/TeamCheck/ModifyTeamCheckByFinance?code=" + team);
                Assert.Equal("审核通过", Cell(finance, "approvalStatus"));
                Assert.Contains("value=\"财务审核通过\"", finance);
                Assert.Contains("<tr><td>审核退回</td><td>成本有误</td><td>成本不全</td>", finance);
                State(site, team, 4, 2, "已核");
                // Printing the finance copy sets IsPrint on the team row.
                site.Get("/TeamCheck/TeamCheckByFinancePrint?code=" + team);
                Assert.Equal("4\t1", Site.Sql("select ApprovalStatus, IsPrint from TeamGroup where TramNum = '" + team + "'"));
                // Each accepted change writes one remark. Submit, return, resubmit, approve and
                // finance approval give 5, and the stale return adds none.
                Assert.Equal("5", Site.Sql("select count(*) from TeamCheckRemarks r join TeamCheck c on c.CheckCode = r.CheckCode where c.TeamNum = '" + team + "'"));
            }
        }

        /// <summary>
        /// Income lines attached to single orders change the team's income and gross and appear in
        /// the finance Excel. They can also be deleted. DeductionOrder and GetOrders list the
        /// team's orders.
        /// </summary>
        [Fact]
        public void IncomeLinesAndDeductionsChangeTheTeamsIncomeAndShowInTheFinanceExcel()
        {
            using (var site = Site.SignedIn())
            {
                string first, second, resource;
                var team = Team(site, Site.Unique("收入"), "2031-07-03", out first, out second, out resource);
                var page = site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                Assert.Contains("<option value=\"" + second + "\">", page);
                // Each detail line is tied to one order of the team. The accounting page offers
                // those orders as options, as checked just above.
                var list = site.Post("/TeamCheck/AddTeamGroupDetail", Site.Form("TeamGroupModel.TramNum", team, "TeamGroupDetailModel.TeamNum", team, "TeamGroupDetailModel.OrdersCode", first,
                    "TeamGroupDetailModel.DetailType", "1", "TeamGroupDetailModel.DetailName", "自费项目", "TeamGroupDetailModel.Money", "200", "TeamGroupDetailModel.Remark", ""));
                list = site.Post("/TeamCheck/AddTeamGroupDetail", Site.Form("TeamGroupModel.TramNum", team, "TeamGroupDetailModel.TeamNum", team, "TeamGroupDetailModel.OrdersCode", second,
                    "TeamGroupDetailModel.DetailType", "1", "TeamGroupDetailModel.DetailName", "退房差", "TeamGroupDetailModel.Money", "-50", "TeamGroupDetailModel.Remark", ""));
                Assert.Contains("自费项目", list);
                // The list total sums both lines: 200 + (−50) = 150.
                Assert.Equal("150.00", Cell(list, "incomeTotal"));
                page = site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                // Income becomes 3500 + 150 = 3650. With costs unchanged at 1100, gross becomes
                // 3650 − 1100 = 2550.
                Assert.Equal("3650.00", Cell(page, "teamTotalAccounts"));
                Assert.Equal("2550.00", Cell(page, "teamGross"));

                var excel = site.Get("/TeamCheck/CreateExcelceshi?teamCode=" + team);
                // The negative line is shown by its amount without the sign, 50.00.
                Assert.Contains("<Data ss:Type=\"String\">退房差</Data></Cell><Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">50.00</Data>", excel);
                // The row puts 3500.00, 200.00 and 3700.00 side by side, that is 3500 + 200. The
                // −50 line is listed on its own.
                Assert.Contains("<Data ss:Type=\"String\">3500.00</Data></Cell><Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">200.00</Data></Cell><Cell ss:StyleID=\"s121\"><Data ss:Type=\"String\">3700.00</Data>", excel);
                Assert.Contains(">2550.00<", excel);

                var line = Site.Sql("select DetailCode from TeamGroupDetail where TeamNum = '" + team + "' and DetailName = '退房差'");
                Assert.Matches("^GD\\d{8}$", line);
                // Deleting answers with the refreshed list, which must no longer hold the line.
                Assert.DoesNotContain("退房差", site.Get("/TeamCheck/DeleteTeamGroupDetail?code=" + line + "&tramNum=" + team));
                // With only the +200 line left, income is 3500 + 200 = 3700.
                Assert.Equal("3700.00", Cell(site.Get("/TeamCheck/ModifyTeamCheck?code=" + team), "teamTotalAccounts"));
                // the orders' price lines: adults and the child of the first order
                var details = site.Get("/TeamCheck/DeductionOrder?teamCode=" + team + "&type=1");
                Assert.Contains(first, details);
                Assert.Contains(second, details);
                // GetOrders with orderSource 1 lists the member orders booked by Team.
                Assert.Contains(first, site.Get("/TeamCheck/GetOrders?teamCode=" + team + "&orderSource=1"));
            }
        }

        /// <summary>
        /// A non-fixed cost priced in another currency is added, converted into the totals and
        /// deleted. The fixed costs of the team's resource are changed one row at a time and then
        /// as a batch.
        /// </summary>
        [Fact]
        public void CostsAreAddedChangedAndDeletedUntilPaymentIsRequested()
        {
            using (var site = Site.SignedIn())
            {
                string first, second, resource;
                var team = Team(site, Site.Unique("成本"), "2031-07-04", out first, out second, out resource);
                var extra = "FG" + team;
                // A non-fixed resource (IsFixed 2) of type 4, with no supplier, CurrencyType 2,
                // rate 6.5 and reserve price 150. Its code is built from the team, so it is unique
                // to this test.
                Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, IsValid, CurrencyType, Exchange_rate, ReservePrice) values ('" + extra + "', '导游服务" + team + "', null, 4, 2, 2, 2, 6.5, 150)");
                site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                Assert.Contains("<option value=\"" + extra + "\">", site.Get("/TeamCheck/SearchResourceName?type=4&teamCode=" + team));
                // The lookup shows the resource's reserve price of 150 as payable.
                Assert.Equal("150.00", Cell(site.Get("/TeamCheck/SearchResourceBycode?code=" + extra + "&type=4&teamCode=" + team), "totalPayable"));
                // An empty resource code renders no resource block at all.
                Assert.DoesNotContain("id=\"resource\"", site.Get("/TeamCheck/SearchResourceBycode?code=&type=4&teamCode=" + team));
                // Adds the cost to the first order with payable 300 and price 320. The team totals
                // count the price after conversion.
                var costs = site.Post("/TeamCheck/AddTeamResource", Site.Form("TeamGroupModel.TramNum", team, "VtResourceCheckModel.OrdersCode", first, "VtResourceCheckModel.ResourcesCode", extra,
                    "VtResourceCheckModel.AdultManNum", "2", "VtResourceCheckModel.TotalPayable", "300", "VtResourceCheckModel.TotalPrice", "320"));
                Assert.Contains("导游服务" + team, costs);
                var page = site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                // the added cost is in USD at 6.5: 320 counts 2080
                Assert.Equal("3180.00/0.00", Cell(page, "teamTotalPayable"));
                // Costs are 1100 + 2080 = 3180, so gross is 3500 − 3180 = 320.
                Assert.Equal("320.00", Cell(page, "teamGross"));

                // fixed costs: one changed, then both at once
                var fixedCheck = Site.Sql("select ResourceCheckCode from VtResourceCheck where OrdersCode = '" + first + "' and IsFixed = 1");
                Assert.Contains(fixedCheck, site.Get("/TeamCheck/ModifyResourceFix?teamCode=" + team + "&resourceCode=" + resource));
                Assert.Contains(fixedCheck, site.Post("/TeamCheck/UpdateResourceFix", Site.Form("VtResourceCheckModel.ResourceCheckCode", fixedCheck, "VtResourceCheckModel.TeamNum", team, "VtResourceCheckModel.TotalPrice", "900", "VtResourceCheckModel.TotalPocket", "100")));
                // Setting the first order's fixed row to 900 with pocket 100 gives 3180 − 800 +
                // 900 = 3280 in costs. The 100 after the slash is the pocket total.
                Assert.Equal("3280.00/100.00", Cell(site.Get("/TeamCheck/ModifyTeamCheck?code=" + team), "teamTotalPayable"));
                // The batch page counts the team's two fixed rows of this resource.
                Assert.Contains("（2 项）", site.Get("/TeamCheck/ModifyResourceFixBatch?teamCode=" + team + "&resourceCode=" + resource));
                site.Post("/TeamCheck/UpdateResourceFixBatch", Site.Form("VtResourceCheckModel.ResourceCheckCode", fixedCheck, "VtResourceCheckModel.TeamNum", team, "VtResourceCheckModel.TotalPrice", "850", "VtResourceCheckModel.TotalPocket", "0"));
                // The batch update writes the posted price and pocket to every row of the
                // resource, not only to the row whose code was posted.
                Assert.Equal("850.00/0.00,850.00/0.00", Site.Sql("select group_concat(concat(TotalPrice, '/', TotalPocket)) from VtResourceCheck where TeamNum = '" + team + "' and ResourcesCode = '" + resource + "'"));

                var extraCheck = Site.Sql("select ResourceCheckCode from VtResourceCheck where TeamNum = '" + team + "' and IsFixed = 2");
                // Nothing has been requested against this cost, so the delete goes through and the
                // returned list drops it.
                Assert.DoesNotContain(extraCheck, site.Get("/TeamCheck/DeleteTeamResource?code=" + extraCheck + "&tramNum=" + team));
                Assert.Equal("0", Site.Sql("select count(*) from VtResourceCheck where ResourceCheckCode = '" + extraCheck + "'"));
            }
        }

        /// <summary>
        /// A payment request can ask only for what is left of a cost, which is price less pocket
        /// less earlier requests. Once a request exists, the cost can no longer be deleted.
        /// </summary>
        [Fact]
        public void PaymentRequestsAskForWhatIsLeftOfACostAndKeepItFromBeingDeleted()
        {
            using (var site = Site.SignedIn())
            {
                string first, second, resource;
                var team = Team(site, Site.Unique("请款"), "2031-07-05", out first, out second, out resource);
                site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                var check = Site.Sql("select ResourceCheckCode from VtResourceCheck where OrdersCode = '" + first + "' and IsFixed = 1");
                // Addresses the first order's fixed row with price 800 and pocket 50. The same
                // query serves both form pages.
                var query = "?teamCode=" + team + "&resourceCode=" + resource + "&totalPrice=800&totalPocket=50&resourceCheckCode=" + check + "&Isfix=1";
                var form = site.Get("/TeamCheck/ModifyResourceBalanceSupply" + query);
                // What can still be requested is price less pocket: 800 − 50 = 750.
                Assert.Equal("750", Cell(form, "drawMoney"));
                var list = site.Post("/TeamCheck/AddResourceBalanceIsfix", Site.Form("ResourceBalance.TeamNum", team, "ResourceBalance.ResourceCode", resource, "ResourceBalance.ResourceCheckCode", check,
                    "ResourceBalance.isFix", "1", "ResourceBalance.BalanceType", "2", "ResourceBalance.DrawMoney", "500", "ResourceBalance.ExchangeRate", "1"));
                // A request of 500 at exchange rate 1 is recorded, and the list totals it as
                // requested.
                Assert.Equal("500.00", Cell(list, "payTotalPrice"));
                var draw = Site.Sql("select ResourceDrawCode from VtResourceBalance where ResourceCheckCode = '" + check + "'");
                // Request codes are 18 followed by eight digits, unlike the letter-prefixed codes
                // used elsewhere.
                Assert.Matches("^18\\d{8}$", draw);
                // The request row takes its order and team from the cost row, with DrawState 0 and
                // the posted BalanceType 2.
                Assert.Equal(first + "\t" + team + "\t500.00\t0\t2", Site.Sql("select b.OrdersCode, b.TeamNum, b.DrawMoney, b.DrawState, b.BalanceType from VtResourceBalance b where b.ResourceDrawCode = '" + draw + "'"));
                // Making the request marks the cost row with IsGetMoney 2.
                Assert.Equal("2", Site.Sql("select IsGetMoney from VtResourceCheck where ResourceCheckCode = '" + check + "'"));

                form = site.Get("/TeamCheck/ModifyResourceBalanceSupply" + query);
                Assert.Equal("500.00", Cell(form, "payTotalPrice"));
                // With 500 already requested, 750 − 500 = 250 remains.
                Assert.Equal("250.00", Cell(form, "drawMoney"));
                Assert.Equal("500.00", Cell(site.Get("/TeamCheck/ModifyResourceBalance" + query), "payTotalPrice"));
                // PaymentRequest renders the request under its own code.
                Assert.Equal(draw, Cell(site.Get("/TeamCheck/PaymentRequest?code=" + draw + "&teamCode=" + team), "balanceCode"));

                // A cost that has a request against it is refused for deletion with this message,
                // and its row stays.
                Assert.Equal("抱歉，此成本已请款，无法删除！", site.Get("/TeamCheck/DeleteTeamResource?code=" + check + "&tramNum=" + team));
                Assert.Equal("1", Site.Sql("select count(*) from VtResourceCheck where ResourceCheckCode = '" + check + "'"));
            }
        }

        /// <summary>
        /// Finance can open a team whose accounting was never opened from the OP side, and doing so
        /// creates the TC record. The team's Excel escapes an ampersand in a name as &amp;amp;.
        /// </summary>
        [Fact]
        public void FinanceOpensATeamNotYetAccountedAndExportsItsNamesIntact()
        {
            using (var site = Site.SignedIn())
            {
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("财务"), "2031-07-07", "2031-07-07");
                // The team is booked through the TeamOperationTests helpers, with a contact name
                // that holds an ampersand.
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-07-07", "张&李", "张三,1"));
                Assert.Matches("^TC\\d{8}$", Cell(site.Get("/TeamCheck/ModifyTeamCheckByFinance?code=" + team), "checkCode"));
                Assert.Contains("<Data ss:Type=\"String\">张&amp;李</Data>", site.Get("/TeamCheck/CreateExcelceshi?teamCode=" + team));
            }
        }

        /// <summary>
        /// Raising a fixed cost above the income leaves gross negative, and the product manager's
        /// page then holds back the approve button.
        /// </summary>
        [Fact]
        public void AnAccountingAtALossIsLeftToTheProductDirector()
        {
            using (var site = Site.SignedIn())
            {
                string first, second, resource;
                var team = Team(site, Site.Unique("亏损"), "2031-07-06", out first, out second, out resource);
                site.Get("/TeamCheck/ModifyTeamCheck?code=" + team);
                var check = Site.Sql("select ResourceCheckCode from VtResourceCheck where OrdersCode = '" + first + "' and IsFixed = 1");
                // The first order's fixed cost becomes 4000, so costs total 4000 + 300 = 4300.
                site.Post("/TeamCheck/UpdateResourceFix", Site.Form("VtResourceCheckModel.ResourceCheckCode", check, "VtResourceCheckModel.TeamNum", team, "VtResourceCheckModel.TotalPrice", "4000", "VtResourceCheckModel.TotalPocket", "0"));
                State(site, team, 1, 0, "请审核");
                var pm = site.Get("/TeamCheck/CheckModifyTeamCheck?code=" + team);
                // Gross is 3500 − 4300 = −800.
                Assert.Equal("-800.00", Cell(pm, "teamGross"));
                // The page carries the noCheck element instead of the approve button.
                Assert.Contains("id=\"noCheck\"", pm);
                Assert.DoesNotContain("value=\"审核通过\"", pm);
            }
        }
    }
}
