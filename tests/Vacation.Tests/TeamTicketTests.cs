/*
 * Covers a team's air-ticket work: payment requests with their totals and printed request form,
 * the ticket name list (edit, print and spreadsheet exports), the traveller roll grouped by
 * customer, and the ground-handler record. The private helpers build the data through the site's
 * own screens: Resource adds a supplier and a resource under it, Request composes a
 * payment-request form, BigCustomerOrder adds a big customer and books for it, and AddLeader
 * attaches a team leader. Every test starts from a fresh signed-in site and a uniquely named
 * product, then checks rendered HTML, spreadsheet XML and database rows read back as tab-separated
 * text.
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
    /// 机票：团的机票请款与请款单，机票名单（修改、打印、导出），出行人名单报表，地接
    /// </summary>
    public class TeamTicketTests
    {
        /// <summary>
        /// Root is sent as the parent organisation when adding a big customer; AdminLoginId is sent
        /// as the creator and is also the value expected in TourService.CreatedBy.
        /// </summary>
        private const string Root = "00000000-0000-0000-0000-000000000000";
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";

        /// <summary>A supplier and one of its resources (type: 字典 ResourcesType, 2 交通) added through their screens; returns the resource code.</summary>
        private static string Resource(Site site, string name, string type, string currency, string rate)
        {
            // The new supplier's code is scraped from the response's id="code" element (GYS
            // followed by digits). The resource is then looked up by name alone, so callers pass
            // Site.Unique names.
            var supplier = Regex.Match(site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", "航空" + name, "Supplier.SupplierType", "2")), "id=\"code\">(GYS\\d+)<").Groups[1].Value;
            site.Post("/Resource/AddResource", Site.Form("HotResources.Supplier", supplier, "HotResources.ResourcesName", name, "HotResources.ResourcesType", type, "HotResources.IsFixed", "2",
                "HotResources.CurrencyType", currency, "HotResources.Exchange_rate", rate, "HotResources.ReservePrice", "1000"));
            return Site.Sql("select ResourcesCode from HotResources where ResourcesName = '" + name + "'");
        }

        /// <summary>
        /// BalanceType is always 2. An empty rate, as in the first test, ends up stored as the
        /// resource's own rate of 6.5.
        /// </summary>
        private static Dictionary<string, string> Request(string team, string resource, string money, string rate)
        {
            return Site.Form("ResourceBalance.TeamNum", team, "ResourceBalance.ResourceCode", resource, "ResourceBalance.BalanceType", "2", "ResourceBalance.DrawMoney", money, "ResourceBalance.ExchangeRate", rate);
        }

        /// <summary>A big customer added through its screen books on the product (a child among the travellers); returns the order code.</summary>
        private static string BigCustomerOrder(Site site, string product, string date, string name)
        {
            // The big-customer screen is posted as multipart form data, one UTF-8 StringContent
            // part per field; the phone number adds a random eight-digit number after 021.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.Nature", "2", "Distributor.IndustryNature", "2",
                "Distributor.ClientSource", "1", "Distributor.Phone", "021" + new Random().Next(10000000, 99999999), "Distributor.CreateBy", AdminLoginId, "OrganModel.CreatedBy", AdminLoginId))
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            site.Post("/BigCustomerManage/AddBigCustomer", content);
            var code = Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
            // One adult and one child are booked. The child's ID number embeds a birth year five
            // years before the current year, which is what makes 马小 count as CHD on the ticket
            // list. The returned JSON string is stripped of its quotes and must be DD followed by
            // eight digits.
            var order = site.Post("/Booking/AddBigCustomerOrder", Site.Form("line_id", product, "out_date", date, "user_num", "1", "children_num", "1", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", "马大,1,1,310101198001011234,13900000003,1,0;马小,2,1,310101" + (DateTime.Today.Year - 5) + "01011234,,2,0",
                "PriceInfo", "1000|500|0|1500", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0", "BigCustomerInfo", name + "," + code + ",2")).Trim('"');
            Assert.Matches("^DD\\d{8}$", order);
            return order;
        }

        private static string AddLeader(Site site, string team, string name)
        {
            // The leader code is read back by team and leader name, so two leaders added to one
            // team must have different names.
            Assert.Equal("\"success\"", site.Post("/TeamOperation/AddTeamLeader", Site.Form("TeamGroupModel.TramNum", team, "TeamLeaderModel.LeaderName", name, "TeamLeaderModel.Sex", "1",
                "TeamLeaderModel.LeaderPapersType", "2", "TeamLeaderModel.PapersNum", "E12345678")));
            return Site.Sql("select TeamLeaderCode from TeamLeader where TeamNum = '" + team + "' and LeaderName = '" + name + "'");
        }

        [Fact]
        public void TicketPaymentRequestsOfATeamAreListedTotalledAndPrinted()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/TeamTicket/SerachResourceBalance", site.Get("/Home/Default"));
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("机票请款"), "2031-09-01", "2031-09-01");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-01", "何一", "何一,1", "吕二,2"));
                var name = Site.Unique("机位");
                var ticket = Resource(site, name, "2", "2", "6.5");

                // Worked totals for this first request: 1000 in 美元 at 6.5000 gives 6500.00
                // requested, none paid, so 6500.00 unpaid; the request code is 18 followed by
                // eight digits.
                var page = site.Post("/TeamTicket/AddResourceBalance", Request(team, ticket, "1000", ""));
                var first = Site.Sql("select ResourceDrawCode from VtResourceBalance where TeamNum = '" + team + "'");
                Assert.Matches("^18\\d{8}$", first);
                Assert.Contains("<td>" + first + "</td><td>" + name + "</td><td>航空" + name + "</td><td>转账</td><td>1000.00</td><td>美元</td><td>6.5000</td><td>待付</td>", page);
                Assert.Contains("<p id=\"totals\">请款合计（人民币）6500.00，已付 0.00，未付 6500.00</p>", page);
                // The stored row carries the supplier name copied from the resource's supplier and
                // a DrawState of 0, shown as 待付.
                Assert.Equal("1\t1\t2\t1000.00\t6.5000\t0\t1\t航空" + name, Site.Sql("select FinancingType, FundType, BalanceType, DrawMoney, ExchangeRate, DrawState, isTicket, SupplierName from VtResourceBalance where ResourceDrawCode = '" + first + "'"));

                var receipt = site.Get("/TeamTicket/PaymentRequest?code=" + first + "&teamCode=" + team);
                Assert.Contains("<th>资源</th><td>" + name + "</td>", receipt);
                Assert.Contains("<td>美元（汇率 6.5000）</td>", receipt);
                Assert.Contains("<th>团号</th><td>" + team + "</td>", receipt);
            }
        }

        [Fact]
        public void TicketRequestTotalsCountEveryTrafficRequestOfTheTeamInYuanAndThePaidOnes()
        {
            using (var site = Site.SignedIn())
            {
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("机票合计"), "2031-09-03", "2031-09-04");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-03", "孔一", "孔一,1"));
                var other = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-04", "曹二", "曹二,1"));
                var ticket = Resource(site, Site.Unique("机位"), "2", "2", "6.5");
                var hotel = Resource(site, Site.Unique("酒店"), "1", "1", "1");
                site.Post("/TeamTicket/AddResourceBalance", Request(team, ticket, "1000", ""));
                // Worked totals: 1000 × 6.5 = 6500 plus 100 × 7 = 700 gives 7200. The hotel
                // request (resource type 1) and the other team's request are left out. Marking the
                // 1000 request paid gives 6500 paid and 700 unpaid.
                site.Post("/TeamTicket/AddResourceBalance", Request(team, ticket, "100", "7"));
                site.Post("/TeamTicket/AddResourceBalance", Request(team, hotel, "300", "1"));
                site.Post("/TeamTicket/AddResourceBalance", Request(other, ticket, "50", "1"));
                Site.Sql("update VtResourceBalance set DrawState = 1 where TeamNum = '" + team + "' and DrawMoney = 1000");

                var page = site.Get("/TeamTicket/SerachResourceBalance?code=" + team);
                Assert.Contains("<p id=\"totals\">请款合计（人民币）7200.00，已付 6500.00，未付 700.00</p>", page);
                // Only the two traffic requests get a print link, although all three of the team's
                // requests are stored.
                Assert.Equal(2, Regex.Matches(page, "/TeamTicket/PaymentRequest").Count);
                Assert.Contains("<td>已付</td>", page);
                Assert.Equal("3", Site.Sql("select count(*) from VtResourceBalance where TeamNum = '" + team + "'"));

                // 未知的资源编号：不请款
                Assert.Throws<InvalidOperationException>(() => site.Post("/TeamTicket/AddResourceBalance", Request(team, "ZY-none", "10", "1")));
                Assert.Equal("3", Site.Sql("select count(*) from VtResourceBalance where TeamNum = '" + team + "'"));
            }
        }

        [Fact]
        public void TheTicketNameListIsEditedPrintedAndExported()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/TeamTicket/SerachTravel?isChina=1", site.Get("/Home/Default"));
                var productName = Site.Unique("机票名单");
                var product = TeamOperationTests.OnLineProduct(site, productName, "2031-10-01", "2031-10-01");
                var order = TeamOperationTests.MemberOrder(site, product, "2031-10-01", "金一", "金一,1", "魏二,2");
                var team = TeamOperationTests.TeamOf(order);
                var leader = AddLeader(site, team, "韩领队");

                // Worked counts: 1 leader plus 2 travellers gives 3. The leader comes first as
                // number 1 with uppercase pinyin, and 魏二 is number 3 with lowercase pinyin.
                var page = site.Get("/TeamTicket/SerachTravel?code=" + team + "&isChina=1");
                Assert.Contains("<p id=\"counts\">领队 1 人，旅客 2 人，共 3 人</p>", page);
                Assert.Contains("<td>1</td><td>韩领队</td><td>HAN LINGDUI</td><td>女</td><td>护照</td><td>E12345678</td>", page);
                Assert.Contains("<td>3</td><td>魏二</td><td>weier</td><td>女</td><td>身份证</td>", page);
                Assert.Contains("/TeamTicket/PrintTravel?teamNum=" + team, page);
                // The print link appears only on the plain view; id=1 drops it and isPrint=1
                // renders the printable heading with the team and product name.
                Assert.DoesNotContain("/TeamTicket/PrintTravel", site.Get("/TeamTicket/SerachTravel?code=" + team + "&id=1"));
                Assert.Contains("<h1>" + team + "（" + productName + "）机票名单</h1>", site.Get("/TeamTicket/SerachTravel?code=" + team + "&isPrint=1"));

                // 修改旅客：证件改为护照、生日在十二年内，记一条操作记录
                var wei = Site.Sql("select TravellerId from VtOrdersTraveller where OrdersCode = '" + order + "' and Name = '魏二'");
                Assert.Contains("value=\"weier\"", site.Get("/TeamTicket/ModifyUpdateTraveller?code=" + wei + "&isLeader=0"));
                // A birthday six years back keeps the traveller within the twelve-year range named
                // in the comment above.
                var birthday = DateTime.Today.AddYears(-6).ToString("yyyy-MM-dd");
                page = site.Post("/TeamTicket/UpdateTravel", Site.Form("TeamGroupModel.TramNum", team, "Traveller.TravellerCode", wei, "Traveller.IsLeader", "0", "Traveller.TravellerName", "魏二",
                    "Traveller.TravellerSpell", "WEI ER", "Traveller.TravellerSex", "1", "Traveller.CardType", "2", "Traveller.CardNum", "G7654321", "Traveller.Validity", "2035-01-01",
                    "Traveller.IssueDate", "2025-01-01", "Traveller.IssueAt", "上海", "Traveller.TravellerBirthday", birthday, "Traveller.Birthplace", "上海"));
                Assert.Contains("<td>3</td><td>魏二</td><td>WEI ER</td><td>女</td><td>护照</td><td>G7654321</td><td>2025-01-01</td><td>上海</td><td>2035-01-01</td><td>" + birthday + "</td>", page);
                Assert.DoesNotContain("/TeamTicket/PrintTravel", page);
                // The posted sex value 1 is read back as 2 in VtOrdersTraveller, and the edit
                // writes an operation record with OpState 17 naming the traveller's id and name.
                Assert.Equal("2\tG7654321\t2035-01-01\t2", Site.Sql("select CertifyType, CertifyNo, Validity, Sex from VtOrdersTraveller where TravellerId = " + wei));
                Assert.Equal("17\t修改出行人Code：" + wei + "出行人名称：魏二", Site.Sql("select OpState, OperatorContent from TeamOperateRecord where TeamNum = '" + team + "'"));

                // 修改领队：拼音分为姓、名
                Assert.Contains("value=\"韩领队\"", site.Get("/TeamTicket/ModifyUpdateTraveller?code=" + leader + "&isLeader=1"));
                site.Post("/TeamTicket/UpdateTravel", Site.Form("TeamGroupModel.TramNum", team, "Traveller.TravellerCode", leader, "Traveller.IsLeader", "1", "Traveller.TravellerName", "韩领队",
                    "Traveller.TravellerSpell", "HAN LINGDUI", "Traveller.TravellerSex", "1", "Traveller.CardType", "2", "Traveller.CardNum", "E12345678", "Traveller.Validity", "2033-03-03"));
                // The leader's spelling is split at the space into Xing (HAN) and Ming (LINGDUI),
                // and the new validity date is stored.
                Assert.Equal("HAN\tLINGDUI\t2033-03-03", Site.Sql("select Xing, Ming, Validity from TeamLeader where TeamLeaderCode = '" + leader + "'"));
                Assert.Equal("修改出行人（领队）领队名称：韩领队", Site.Sql("select OperatorContent from TeamOperateRecord where TeamNum = '" + team + "' order by Id desc limit 1"));

                // 导出：领队在前，编号连续；护照的儿童按生日、身份证的按证件号
                var sheet = site.Get("/TeamTicket/PrintTravel?teamNum=" + team);
                Assert.Contains("<Data ss:Type=\"String\">" + team + "（" + productName + "）</Data>", sheet);
                Assert.Contains("<Cell><Data ss:Type=\"String\">1</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">韩领队</Data></Cell>", sheet);
                Assert.Contains("<Data ss:Type=\"String\">2033-03-03</Data></Cell>", sheet);
                Assert.Contains("<Cell><Data ss:Type=\"String\">3</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">魏二</Data></Cell>", sheet);
                Assert.Equal(2, Regex.Matches(sheet, ">领队<").Count);
                // Only one CHD mark appears: 魏二, whose passport birthday is six years back.
                Assert.Equal(1, Regex.Matches(sheet, ">CHD<").Count);

                // Flight number and remark go into the export, with & escaped as &amp;; the sheet
                // declares 17 expanded rows.
                var excel = site.Get("/TeamTicket/CreateExcel?teamNum=" + team + "&visaType=1&hanban=CA1234&remark=" + Uri.EscapeDataString("早班 & 行李"));
                Assert.Contains("<Data ss:Type=\"String\">CA1234</Data>", excel);
                Assert.Contains("<Data ss:Type=\"String\">早班 &amp; 行李</Data>", excel);
                Assert.Contains("<Data ss:Type=\"String\">韩领队</Data></Cell></Row>", excel);
                Assert.Contains("ss:ExpandedRowCount=\"17\"", excel);
                Assert.Equal(1, Regex.Matches(excel, ">CHD<").Count);
            }
        }

        [Fact]
        public void TheTravellerRollGroupsTravellersByCustomerWithTheLeadersLastAndTheGroundHandlerIsKeptOncePerTeam()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/TeamTicket/ModifyTraveller?visaType=1", site.Get("/Home/Default"));
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("出行人"), "2031-11-01", "2031-11-01");
                var member = TeamOperationTests.MemberOrder(site, product, "2031-11-01", "杨一", "杨一,1");
                var customer = Site.Unique("大客户");
                // The big customer's order on the same product and date joins the member order's
                // team.
                var big = BigCustomerOrder(site, product, "2031-11-01", customer);
                var team = TeamOperationTests.TeamOf(member);
                Assert.Equal(team, TeamOperationTests.TeamOf(big));
                AddLeader(site, team, "朱领队");
                AddLeader(site, team, "秦领队");

                // 出境名单：姓、名写拼音；收客单位只写在每组的第一行，领队在最后
                var page = site.Get("/TeamTicket/ModifyTraveller?code=" + team + "&visaType=3");
                // Under visaType=3, pinyin goes into the surname and given-name columns, the
                // customer name appears only on each group's first row, and the leaders come last
                // under one label.
                Assert.Contains("<p id=\"counts\">旅客 3 人，领队 2 人，共 5 人</p>", page);
                Assert.Contains("<tr><td>" + customer + "</td><td>1</td><td>马大</td><td></td><td>mada</td><td>男</td><td>MA</td><td>DA</td></tr>", page);
                Assert.Contains("<tr><td></td><td>2</td><td>马小</td><td>CHD</td>", page);
                Assert.Contains("<tr><td>散客</td><td>3</td><td>杨一</td><td></td>", page);
                Assert.Contains("<tr><td>示例旅行社领队</td><td>4</td><td>朱领队</td>", page);
                Assert.Contains("<tr><td></td><td>5</td><td>秦领队</td>", page);
                Assert.Contains("/TeamTicket/PrintTravelRoll?teamNum=" + team + "&amp;Ischina=1", page);
                // visaType=1 puts the Chinese surname and given name where visaType=3 puts
                // uppercase pinyin.
                Assert.Contains("<td>杨一</td><td></td><td>yangyi</td><td>男</td><td>杨</td><td>一</td>", site.Get("/TeamTicket/ModifyTraveller?code=" + team + "&visaType=1"));
                Assert.Contains("<p id=\"counts\">旅客 3 人，领队 2 人，共 5 人</p>", site.Get("/TeamTicket/ModifyTraveller?code=" + team + "&isPrint=1"));

                var sheet = site.Get("/TeamTicket/PrintTravelRoll?teamNum=" + team + "&Ischina=1");
                Assert.Contains("<Data ss:Type=\"String\">" + customer + "</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">1</Data>", sheet);
                Assert.Contains("<Data ss:Type=\"String\"></Data></Cell>\n\t<Cell><Data ss:Type=\"String\">2</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">马小</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">CHD</Data>", sheet);
                Assert.Contains("<Data ss:Type=\"String\">散客</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">3</Data>", sheet);
                Assert.Contains("<Data ss:Type=\"String\">示例旅行社领队</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">4</Data>", sheet);
                // The leaders' unit label is written once, on the first leader row only.
                Assert.Equal(1, Regex.Matches(sheet, ">示例旅行社领队<").Count);

                // 机票名单：身份证的儿童按证件号的出生年份
                Assert.Equal(1, Regex.Matches(site.Get("/TeamTicket/PrintTravel?teamNum=" + team), ">CHD<").Count);

                // 地接：第一次新建，再存只改航班号与备注
                page = site.Post("/TeamTicket/Tour_Manager", Site.Form("TeamGroupModel.TramNum", team, "TourServiceModel.FilgthNumber", "MU5101", "TourServiceModel.Remark", "接机"));
                // The first save creates the ground-handler record; this page lists leaders before
                // travellers in its counts line.
                Assert.Contains("<p id=\"tour\">航班号：MU5101；备注：接机（", page);
                Assert.Contains("<p id=\"counts\">领队 2 人，旅客 3 人，共 5 人</p>", page);
                page = site.Post("/TeamTicket/Tour_Manager", Site.Form("TeamGroupModel.TramNum", team, "TourServiceModel.FilgthNumber", "MU5103", "TourServiceModel.Remark", "改为下午接机"));
                Assert.Contains("航班号：MU5103；备注：改为下午接机", page);
                // The second save changes only the flight number and remark: there is still one
                // row, and it keeps the admin as its creator.
                Assert.Equal("1\tMU5103\t改为下午接机\t" + AdminLoginId, Site.Sql("select count(*), max(FilgthNumber), max(Remark), max(CreatedBy) from TourService where TeamNum = '" + team + "'"));
                // The istours=1 view pre-fills the saved flight number.
                Assert.Contains("value=\"MU5103\"", site.Get("/TeamTicket/SerachTravel?code=" + team + "&istours=1"));
            }
        }
    }
}
