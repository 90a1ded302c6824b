/*
 * Integration tests for visa payments of a team. Two helpers build a visa supplier resource and an
 * on-line product whose quota carries that resource. Orders placed through the team-operation
 * helpers then produce per-order cost rows (VtResourceCheck) when the team's visa page is first
 * opened. The tests request payment against those rows per check, per team or per order, adjust
 * costs, and add an urgent visa resource. Each step is checked both in the returned HTML and in
 * VtResourceBalance, VtResourceBalanceDetail and VtResourceCheck through Site.Sql, whose
 * multi-column rows come back tab-separated.
 */
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 签证付款：团的签证成本与请款、成本调整、签证付款页、按订单请款、加急签
    /// </summary>
    public class VisaPayTests
    {
        /// <summary>A visa resource (type 5) of a new supplier with the given adult and child prices; returns its code.</summary>
        private static string VisaResource(Site site, string name, string price, string childPrice)
        {
            // The supplier code is read from the element with id "code" on the page AddSupplier
            // returns.
            var supplier = Regex.Match(site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", "签证社" + name, "Supplier.SupplierType", "5")), "id=\"code\">(GYS\\d+)<").Groups[1].Value;
            // The resource is fixed-price, with currency type 1 and exchange rate 1, so payables
            // below equal head counts times these prices.
            site.Post("/Resource/AddResource", Site.Form("HotResources.Supplier", supplier, "HotResources.ResourcesName", name, "HotResources.ResourcesType", "5", "HotResources.IsFixed", "1",
                "HotResources.CurrencyType", "1", "HotResources.Exchange_rate", "1", "HotResources.ReservePrice", price, "HotResources.ChildrenPrice", childPrice));
            // The code is looked up by name afterwards. Callers pass unique names so the lookup
            // finds one row.
            return Site.Sql("select ResourcesCode from HotResources where ResourcesName = '" + name + "'");
        }

        /// <summary>A product on line whose B2C quota from..to carries the visa resource; returns its code.</summary>
        private static string VisaProduct(Site site, string visa, string from, string to)
        {
            // SaveProduct is posted as multipart, with each field name quoted in the part header.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", Site.Unique("日本游"),
                "Type", "2", "ProductType", "2", "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "无"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The new product code is taken from the page SaveProduct returns.
            var product = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", product, "ChannelsType", "1", "RewardMoney", "0"));
            // The channel code is read back by product and channel type 1, the type just saved.
            var channel = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + product + "' and ChannelsType = 1");
            // The quota covers every day in from..to, and SelResources attaches the visa resource
            // to the quota. Orders on two different days therefore end up in different teams.
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", product, "QuotaModel.ChannelsCode", channel, "StartDate", from, "EndDate", to, "QuotaModel.BasicQuota", "20",
                "QuotaModel.AdultSellPrice", "1000", "QuotaModel.ChildSellPrice", "500", "QuotaModel.StorePrice", "0", "SelResources", visa));
            // The same form is reused for submitting for audit and for taking the product on line.
            // The audit call between them goes through Site.Ajax.
            var act = Site.Form("InformationCode", product, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + product);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return product;
        }

        /// <summary>
        /// Covers the team visa page, a payment request against one cost row, the page's suggested
        /// amounts before and after it, and two kinds of cost adjustment.
        /// </summary>
        [Fact]
        public void VisaCostsOfATeamAreRequestedAndAdjusted()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/VisaPay/SeachVisa", site.Get("/Home/Default"));
                var visa = VisaResource(site, Site.Unique("日本签证"), "300", "200");
                var product = VisaProduct(site, visa, "2031-08-01", "2031-08-02");
                // The first order has two members and the second has one. The third order departs
                // on the other quota day, so it is expected to fall in another team.
                var first = TeamOperationTests.MemberOrder(site, product, "2031-08-01", "赵一", "赵一,1", "钱二,2");
                var second = TeamOperationTests.MemberOrder(site, product, "2031-08-01", "孙三", "孙三,1");
                var other = TeamOperationTests.MemberOrder(site, product, "2031-08-02", "李四", "李四,1");
                var team = TeamOperationTests.TeamOf(first);

                // Opening the team's visa page lists its cost rows. The count check below shows
                // one row per order and resource.
                var page = site.Get("/VisaPay/SeachVisa?teamCode=" + team);
                var check = SupplierSettlementTests.Check(first, visa);
                Assert.Contains("<td id=\"tramNum\">" + team + "</td>", page);
                Assert.Contains("<td>" + check + "</td><td>" + first + "</td>", page);
                // The first order has 2 adults at 300, so payable and settlement are both 600.00.
                Assert.Contains("<td>2/0/0</td>\n<td>600.00</td><td>600.00</td>", page);
                Assert.Contains("<td>" + second + "</td>", page);
                // The order of the other day's team must not appear.
                Assert.DoesNotContain(other, page);
                Assert.Equal("1", Site.Sql("select count(*) from VtResourceCheck where OrdersCode = '" + first + "'"));

                // 请款：应请 = 结算 - 扣减 - 待付请款
                var pay = "/VisaPay/ModifyVisaPay?teamCode=" + team + "&resourceCode=" + visa + "&totalPrice=600&totalPocket=100&resourceCheckCode=" + check;
                // The page computes the suggested amount: 600 settlement minus 100 deduction, with
                // nothing pending, gives 500.
                Assert.Contains("name=\"ResourceBalance.DrawMoney\" value=\"500\"", site.Get(pay));
                // Only 300 of the 500 is requested. BalanceType 2 is shown as transfer on the
                // list.
                page = site.Post("/VisaPay/SaveVisaPay", Site.Form("ResourceBalance.ResourceCheckCode", check, "ResourceBalance.DrawMoney", "300", "ResourceBalance.BalanceType", "2", "ResourceBalance.ExchangeRate", "1"));
                var draw = Site.Sql("select ResourceDrawCode from VtResourceBalance where ResourceCheckCode = '" + check + "'");
                Assert.Contains("<td>" + draw + "</td><td>" + Site.Sql("select ResourcesName from HotResources where ResourcesCode = '" + visa + "'") + "</td><td>" + first + "</td>", page);
                Assert.Contains("<td>300.00</td><td>1.0000</td>\n<td>转账</td><td>待付</td>", page);
                // The stored row carries the team, types 1 and 1, the amount and an isTicket flag
                // of 1.
                Assert.Equal(team + "\t1\t1\t300.00\t1", Site.Sql("select TeamNum, FinancingType, FundType, DrawMoney, isTicket from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                // The requested cost row moves to IsGetMoney 2.
                Assert.Equal("2", Site.Sql("select IsGetMoney from VtResourceCheck where ResourceCheckCode = '" + check + "'"));
                page = site.Get(pay);
                // The suggestion now subtracts the pending 300: 600 - 100 - 300 = 200.00. The
                // pending total is shown separately.
                Assert.Contains("name=\"ResourceBalance.DrawMoney\" value=\"200.00\"", page);
                Assert.Contains("<td id=\"payTotal\">300.00</td>", page);
                Assert.Contains(draw, site.Get("/VisaPay/SeachVisaPayList?teamCode=" + team));
                // An unknown resource code is answered with a not-found message instead of the
                // form.
                Assert.Contains("没有此资源", site.Get("/VisaPay/ModifyVisaPay?teamCode=" + team + "&resourceCode=ZY000000&resourceCheckCode=" + check));

                // 成本调整：结算与扣减；按人数重算（成人 300、儿童 200）
                page = site.Get("/VisaPay/ModifyVisaCost?teamCode=" + team + "&resourceCode=" + visa);
                // The second order's cost row is looked up with the same Check helper as the
                // first.
                var secondCheck = SupplierSettlementTests.Check(second, visa);
                Assert.Contains("value=\"" + secondCheck + "\"", page);
                Assert.Equal("保存签证成本调整", site.Post("/VisaPay/SaveVisaCost", Site.Form("VtResourceCheckModel.ResourceCheckCode", secondCheck, "VtResourceCheckModel.TotalPrice", "280", "VtResourceCheckModel.TotalPocket", "20")));
                // SaveVisaCost changes only settlement and deduction. Payable stays at 1 adult ×
                // 300 = 300.00.
                Assert.Equal("300.00\t280.00\t20.00", Site.Sql("select TotalPayable, TotalPrice, TotalPocket from VtResourceCheck where ResourceCheckCode = '" + secondCheck + "'"));
                Assert.Equal("签证成本调整", site.Post("/VisaPay/SaveTraveResour", Site.Form("TravellerCost.ResourceCheckCode", check, "TravellerCost.AdultManNum", "1", "TravellerCost.OldManNum", "0", "TravellerCost.ChildNum", "1")));
                // Recalculating the first order for 1 adult and 1 child gives 300 + 200 = 500.00
                // for both payable and settlement.
                Assert.Equal("1\t1\t500.00\t500.00", Site.Sql("select AdultManNum, ChildNum, TotalPayable, TotalPrice from VtResourceCheck where ResourceCheckCode = '" + check + "'"));
            }
        }
    

        /// <summary>
        /// Covers the per-team visa payment page: its totals, one payment request for all of the
        /// team's cost rows, refusal of a repeat, and the payout list.
        /// </summary>
        [Fact]
        public void VisaPayPageRequestsATeamsVisaCostsOnceAndListsThePayout()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/VisaPay/ViewPage", site.Get("/Home/Default"));
                var name = Site.Unique("美国签证");
                // Adult and child prices are equal, so the totals do not depend on ages.
                var visa = VisaResource(site, name, "400", "400");
                var product = VisaProduct(site, visa, "2031-09-01", "2031-09-01");
                var first = TeamOperationTests.MemberOrder(site, product, "2031-09-01", "周五", "周五,1", "吴六,2");
                var second = TeamOperationTests.MemberOrder(site, product, "2031-09-01", "郑七", "郑七,1");
                var team = TeamOperationTests.TeamOf(first);
                // This GET is needed to create the team's cost rows that the pay page reads.
                site.Get("/VisaPay/SeachVisa?teamCode=" + team);

                Assert.Contains("<option value=\"" + visa + "\">" + name + "</option>", site.Get("/VisaPay/ViewPage?teamcode=" + team));
                var query = "TramNum=" + team + "&ResourceCode=" + visa;
                var info = site.Get("/VisaPay/GetPayInfo?" + query);
                // Three members at 400 give a total payable of 1200.00, shown in yuan.
                Assert.Contains("总应付：</td><td width=\"40%\">￥1200.00", info);
                Assert.Contains("<input type='hidden' id='DrawMoney' value='1200.00'>", info);
                Assert.Contains("<td>人民币</td>", info);
                Assert.Contains("id=\"btn_Save\"", info);

                // With an empty BalanceType the request fails, and the next check shows no row was
                // written.
                Assert.Equal("请款失败", site.Get("/VisaPay/InsertBalance?" + query + "&DrawMoney=1200.00&BalanceType="));
                Assert.Equal("0", Site.Sql("select count(*) from VtResourceBalance where TeamNum = '" + team + "'"));
                Assert.Equal("请款成功！", site.Get("/VisaPay/InsertBalance?" + query + "&DrawMoney=1200.00&BalanceType=2&ExchangeRate=1"));
                var draw = Site.Sql("select ResourceDrawCode from VtResourceBalance where TeamNum = '" + team + "'");
                // A single balance row covers the whole team, with DrawState 0 and the visa
                // resource code.
                Assert.Equal("1\t2\t1200.00\t0\t" + visa, Site.Sql("select FinancingType, FundType, DrawMoney, DrawState, ResourceCode from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                // Detail rows link the request to each order's cost row in insertion order.
                Assert.Equal(first + "," + second, Site.Sql("select group_concat(OrdersCode order by Id) from VtResourceBalanceDetail where ResourceDrawCode = '" + draw + "'"));
                // Both cost rows are marked IsGetMoney 2.
                Assert.Equal("2,2", Site.Sql("select group_concat(IsGetMoney) from VtResourceCheck where TeamNum = '" + team + "'"));

                // A second request for the same team and resource is refused, so the balance count
                // stays at 1.
                Assert.Equal("请款记录已存在！", site.Get("/VisaPay/InsertBalance?" + query + "&DrawMoney=1200.00&BalanceType=2"));
                Assert.Equal("1", Site.Sql("select count(*) from VtResourceBalance where TeamNum = '" + team + "'"));
                // Once requested, the info page no longer offers the save button.
                Assert.DoesNotContain("btn_Save", site.Get("/VisaPay/GetPayInfo?" + query));
                // The payout row shows the supplier name built by VisaResource and the amount at
                // rate 1.0000.
                Assert.Contains("<td>" + draw + "</td><td>签证社" + name + "</td><td>1200.00</td><td>1.0000</td>\n<td>转账</td><td>付款</td>\n<td>签证请款</td><td>待付</td><td>系统管理员</td>", site.Get("/VisaPay/GetPayOutList?" + query));
                // 请款金额是未付的部分：总应付 1200 减已付 100
                site.Post("/VisaPay/SaveVisaCost", Site.Form("VtResourceCheckModel.ResourceCheckCode", SupplierSettlementTests.Check(second, visa), "VtResourceCheckModel.TotalPrice", "400", "VtResourceCheckModel.TotalPocket", "100"));
                Assert.Contains("<input type='hidden' id='DrawMoney' value='1100.00'>", site.Get("/VisaPay/GetPayInfo?" + query));
            }
        }

        /// <summary>
        /// Covers adding an urgent visa cost to selected orders or to the whole team, and
        /// requesting payment per order.
        /// </summary>
        [Fact]
        public void UrgentVisaCostsAreAddedToOrdersAndRequestedPerOrder()
        {
            using (var site = Site.SignedIn())
            {
                var visa = VisaResource(site, Site.Unique("申根签证"), "500", "300");
                var urgentName = Site.Unique("加急签");
                // A second visa resource priced 150 for adults and children serves as the urgent
                // cost.
                var urgent = VisaResource(site, urgentName, "150", "150");
                var product = VisaProduct(site, visa, "2031-10-01", "2031-10-02");
                var first = TeamOperationTests.MemberOrder(site, product, "2031-10-01", "王八", "王八,1", "冯九,2");
                var second = TeamOperationTests.MemberOrder(site, product, "2031-10-01", "陈十", "陈十,1");
                var other = TeamOperationTests.MemberOrder(site, product, "2031-10-02", "褚一", "褚一,1");
                var team = TeamOperationTests.TeamOf(first);
                // Opening the team page first creates the regular visa cost rows.
                site.Get("/VisaPay/SeachVisa?teamCode=" + team);

                // The urgent form offers the other visa resources, including the urgent one.
                Assert.Contains("<option value=\"" + urgent + "\">" + urgentName + "</option>", site.Get("/VisaPay/FastModify?teamCode=" + team + "&resourceCode=" + visa));
                var page = site.Get("/VisaPay/SearchResourceBycode?code=" + urgent + "&teamCode=" + team + "&resourceCode=" + visa);
                Assert.Contains("<option value=\"" + urgent + "\" selected=\"selected\">", page);
                // Choosing the urgent resource fills in its unit price as payable.
                Assert.Contains("name=\"VtResourceCheckModel.TotalPayable\" value=\"150.00\"", page);

                // 只给列出的订单加，按人数计
                var add = Site.Form("TeamGroupModel.TramNum", team, "VtResourceCheckModel.TeamNum", team, "VtResourceCheckModel.ResourcesCodeOld", visa, "VtResourceCheckModel.ResourcesCode", urgent,
                    "VtResourceCheckModel.OrdersCode", first + "," + other, "VtResourceCheckModel.TotalPayable", "150");
                // Of the two orders listed, only the first belongs to the team, so only it gets a
                // row: 2 members × 150 = 300.00, IsFixed 2, type 5.
                page = site.Post("/VisaPay/AddTeamResource", add);
                Assert.Contains("<h1>订单签证请款</h1>", page);
                Assert.Contains("<td>" + first + "</td>", page);
                Assert.Equal(first + "\t" + team + "\t2\t300.00\t300.00\t5", Site.Sql("select OrdersCode, TeamNum, IsFixed, TotalPayable, TotalPrice, ResourcesType from VtResourceCheck where ResourcesCode = '" + urgent + "'"));
                // 订单号为空时给团里各订单加
                add["VtResourceCheckModel.OrdersCode"] = "";
                // With no orders given, every team order gets a row, so the first order now has
                // two urgent rows.
                site.Post("/VisaPay/AddTeamResource", add);
                // Rows in insertion order: 300.00 for the first order twice, then 1 × 150 = 150.00
                // for the second. The other team's order gets none.
                Assert.Equal(first + ":300.00," + first + ":300.00," + second + ":150.00", Site.Sql("select group_concat(concat(OrdersCode, ':', TotalPayable) order by Id) from VtResourceCheck where ResourcesCode = '" + urgent + "'"));

                // 按订单请款：订单此资源未请款的成本合为一张请款单
                page = site.Get("/VisaPay/SearchVisaOrder?teamCode=" + team + "&resourceCode=" + urgent);
                // The order view sums the first order's two urgent rows: 300 + 300 = 600.00.
                Assert.Contains("<td>" + first + "</td><td>王八</td><td>2/0/0</td><td>600.00</td>", page);
                var pay = Site.Form("ResourceBalance.OrdersCode", first, "ResourceBalance.ResourceCode", urgent, "ResourceBalance.DrawMoney", "", "ResourceBalance.BalanceType", "1", "ResourceBalance.ExchangeRate", "1");
                // DrawMoney is left empty, and the stored request takes the 600.00 sum of the open
                // rows.
                Assert.Equal("保存请款", site.Post("/VisaPay/VisaPay", pay));
                // The per-order request has no single ResourceCheckCode and keeps BalanceType 1.
                Assert.Equal(team + "\t2\t600.00\t\t1", Site.Sql("select TeamNum, FundType, DrawMoney, ResourceCheckCode, BalanceType from VtResourceBalance where OrdersCode = '" + first + "' and ResourceCode = '" + urgent + "'"));
                // Both of the first order's urgent rows are linked to the one request.
                Assert.Equal("2", Site.Sql("select count(*) from VtResourceBalanceDetail d join VtResourceBalance b on b.ResourceDrawCode = d.ResourceDrawCode where b.OrdersCode = '" + first + "'"));
                // Only the first order's two rows are marked requested. The second order's row
                // stays 0.
                Assert.Equal("2,2,0", Site.Sql("select group_concat(IsGetMoney order by Id) from VtResourceCheck where ResourcesCode = '" + urgent + "'"));
                // Posting again adds nothing, because no unrequested urgent cost is left on that
                // order.
                Assert.Equal("保存请款", site.Post("/VisaPay/VisaPay", pay));
                Assert.Equal("1", Site.Sql("select count(*) from VtResourceBalance where ResourceCode = '" + urgent + "'"));
                page = site.Get("/VisaPay/SearchVisaOrder?teamCode=" + team + "&resourceCode=" + urgent);
                Assert.Contains("<td>600.00</td>\n<td>已请款</td>", page);
                Assert.Contains("<td>" + second + "</td><td>陈十</td><td>1/0/0</td><td>150.00</td>", page);
                // The request is listed with BalanceType 1 shown as cash.
                Assert.Contains("<td>600.00</td><td>1.0000</td>\n<td>现金</td><td>待付</td>", page);

                var check = SupplierSettlementTests.Check(second, visa);
                page = site.Get("/VisaPay/VisaPayModify?teamCode=" + team + "&resourceCode=" + visa + "&totalPrice=500&totalPocket=0&resourceCheckCode=" + check);
                Assert.Contains("<h1>按订单请款</h1>", page);
                // The per-order page for the regular visa shows the second order at its 1 × 500
                // payable and leaves out the other team's order.
                Assert.Contains("<td>" + second + "</td><td>陈十</td><td>1/0/0</td><td>500.00</td>", page);
                Assert.DoesNotContain(other, page);
            }
        }
    }
}
