/*
 * Drives a signed-in site through HTTP GET and POST helpers and asserts on rendered HTML
 * fragments, spreadsheet XML exports and tab-separated SQL reads. Each scenario builds its own
 * data: a uniquely named online product and one or more member orders, made through the
 * TeamOperationTests helpers, whose team code is then looked up. The tests cover team search by
 * role, quota search and its export, the product manager screens, merging a team with another
 * (外拼), cancelling a team (quota lock and notice mail), added team costs and group insurance. The
 * mail check reads .eml files from a folder found by walking up from the test binaries, and picks
 * recent ones by file write time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 团查询、配额查看与导出、产品经理（产品、团、价格日历、成团与不成团、外拼、附加成本）、团队保险
    /// </summary>
    public class TeamSearchTests
    {
        /// <summary>The folder the site's mail settings write messages to (../.data/mail from src).</summary>
        internal static string MailFolder()
        {
            // Climbs from the test assembly's base directory through parent folders until one
            // holds start.sh, and treats that folder as the root; if no ancestor has it, dir ends
            // up null and the Path.Combine below throws.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "start.sh"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, ".data", "mail");
        }

        [Fact]
        public void TeamSearchFindsTeamsByRoleAndShowsTheirHistory()
        {
            using (var site = Site.SignedIn())
            {
                var menu = site.Get("/Home/Default");
                Assert.Contains("/TeamSearch/ModifyTeam", menu);
                Assert.Contains("/Insurance/QueryTeam", menu);
                var name = Site.Unique("团查询");
                var product = TeamOperationTests.OnLineProduct(site, name, "2032-03-01", "2032-03-02");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-03-01", "冯一", "冯一,1", "陈二,2"));
                var other = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-03-02", "褚三", "褚三,1"));

                Assert.Contains("<h1>团查询（产品）</h1>", site.Get("/TeamSearch/ModifyTeam?isRole=1"));
                // StateDate and EndDate are both the first departure day, so only the 03-01 team
                // qualifies; the 03-02 team must be absent and the footer must read 共 1 团.
                var list = site.Post("/TeamSearch/QueryTeamPage?isRole=1", Site.Form("TeamGroupModel.ProductCode", product, "TeamGroupModel.StateDate", "2032-03-01", "TeamGroupModel.EndDate", "2032-03-01",
                    "PagedSetting.PagedIndex", "1", "PagedSetting.PagedSize", "10"));
                // The team code links to the product manager's detail page, and the label is the
                // departure month and day followed by the product name.
                Assert.Contains("<a href=\"/TeamPM/QueryTeamModel?teamCode=" + team + "\">" + team + "</a></td><td>03月01日" + name + "</td>", list);
                // A freshly created team is expected to be 未处理, with 2032-03-05 as the end date
                // for a 2032-03-01 departure of this product.
                Assert.Contains("<td>2032-03-01</td><td>2032-03-05</td>\n<td>长线</td><td>1</td><td>2</td><td>未处理</td>", list);
                Assert.DoesNotContain(other, list);
                Assert.Contains("共 1 团", list);

                // Posting teamState 1 records a 成团 step under the signed-in admin's name, and
                // after that the team matches a TramState 1 filter under role 2; the untouched
                // second team does not.
                site.Post("/TeamPM/SaveTeamIsLock", Site.Form("teamCode", team, "teamState", "1"));
                var history = site.Get("/TeamSearch/QueryTeamHispory?code=" + team);
                Assert.Contains("<td>系统管理员</td><td>成团处理</td>", history);
                Assert.Contains("成团处理", site.Get("/TeamSearch/GetTeamHispory?code=" + team));
                Assert.Contains(team, site.Post("/TeamSearch/QueryTeamPage?isRole=2", Site.Form("TeamGroupModel.ProductCode", product, "TeamGroupModel.TramState", "1")));
                Assert.DoesNotContain(other, site.Post("/TeamSearch/QueryTeamPage?isRole=2", Site.Form("TeamGroupModel.ProductCode", product, "TeamGroupModel.TramState", "1")));
            }
        }

        [Fact]
        public void OutboundSearchOpensNarrowedToFlightProductsAndTheGeneralSearchIsNot()
        {
            using (var site = Site.SignedIn())
            {
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("出团查询"), "2032-04-01", "2032-04-01");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-04-01", "卫一", "卫一,1"));
                // Under isRole=3 an ordinary product's team is hidden, while the same query
                // without a role still lists it.
                Assert.DoesNotContain(team, site.Post("/TeamSearch/QueryTeamPage?isRole=3", Site.Form("TeamGroupModel.ProductCode", product)));
                Assert.Contains(team, site.Post("/TeamSearch/QueryTeamPage", Site.Form("TeamGroupModel.ProductCode", product)));
                // a product of type 5 (外购) made on the product form: its team is listed here and in 外购单团核算
                var bought = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, TeamOperationTests.OnLineProduct(site, Site.Unique("外购"), "2032-04-02", "2032-04-02", "5"), "2032-04-02", "卫二", "卫二,1"));
                // The trailing "5" passed to OnLineProduct makes a type 5 product, and its team
                // does show up under role 3 and in the 外购 team accounting list.
                Assert.Contains(bought, site.Post("/TeamSearch/QueryTeamPage?isRole=3", Site.Form("TeamGroupModel.TramNum", bought)));
                Assert.Contains(bought, site.Get("/TeamCheck/SerachTeamCheckPageWai?TeamGroupModel.TramNum=" + bought));
                Assert.Contains("<h1>出团团查询</h1>", site.Get("/TeamSearch/ModifyTeam?isRole=3"));
                Assert.Contains("<h1>团查询</h1>", site.Get("/TeamSearch/ModifyTeam"));
            }
        }

        [Fact]
        public void QuotaSearchShowsChannelQuotasOfTheManagersTeamsAndExportsThem()
        {
            using (var site = Site.SignedIn())
            {
                // The "&" in the product name checks that the Excel export escapes it as &amp;
                // (see the last assertion of this test).
                var name = Site.Unique("配额") + "&亲子";
                var product = TeamOperationTests.OnLineProduct(site, name, "2032-05-01", "2032-05-01");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-05-01", "蒋一", "蒋一,1", "沈二,2", "韩三,1"));
                // FloatingQuota is written straight into the database so the quota columns show a
                // nonzero floating part next to the booked count.
                Site.Sql("update HotQuota set FloatingQuota = 2 where InformationNum = '" + product + "'");

                var page = site.Get("/TeamSearch/ModifySearchTeam");
                Assert.Contains("name=\"TeamGroupModel.PManageUserName\" value=\"系统管理员\"", page);
                var list = site.Post("/TeamSearch/SearchTeamPage", Site.Form("TeamGroupModel.ProductCode", product, "TeamGroupModel.PManageUserName", "系统管理员"));
                Assert.Contains(team, list);
                // Worked row: channel B2C, quota 20, floating 2, booked 3 (the three travellers in
                // the order), remaining 20 + 2 − 3 = 19.
                Assert.Contains("<td>B2C</td><td>20</td><td>2</td><td>3</td><td>19</td>", list);
                // The same product searched under a different manager name hides the team, so the
                // list is limited to the named product manager's teams.
                Assert.DoesNotContain(team, site.Post("/TeamSearch/SearchTeamPage", Site.Form("TeamGroupModel.ProductCode", product, "TeamGroupModel.PManageUserName", "别人")));

                var excel = site.Get("/TeamSearch/SearchTeamPageExcel?ProductCode=" + product);
                Assert.Contains("<Data  ss:Type=\"String\">" + team + "</Data>", excel);
                // The export's total column reads 22 = 20 + 2, followed by 3 booked and 19
                // remaining, matching the on-screen figures.
                Assert.Contains("<Cell><Data ss:Type=\"String\">22</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">3</Data></Cell>\n\t<Cell><Data ss:Type=\"String\">19</Data></Cell>", excel);
                Assert.Contains("&amp;亲子</Data>", excel);
            }
        }

        [Fact]
        public void ProductManagerSeesProductsTeamsAndPriceCalendarAndHandlesATeam()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("产品经理");
                // The departure date is relative to today rather than fixed, so it always lies 20
                // days ahead of the run date.
                var day = DateTime.Today.AddDays(20).ToString("yyyy-MM-dd");
                var product = TeamOperationTests.OnLineProduct(site, name, day, day);
                var order = TeamOperationTests.MemberOrder(site, product, day, "杨一", "杨一,1", "朱二,2");
                var team = TeamOperationTests.TeamOf(order);

                Assert.Contains("<td>" + product + "</td><td>" + name + "</td><td>杭州</td>\n<td>出境游</td><td>长线</td><td>5</td>",
                    site.Post("/TeamPM/QueryProductPage", Site.Form("HotInformationModel.InformationCode", product, "HotInformationModel.State", "5")));
                var teams = site.Get("/TeamPM/QueryTeamList?productCode=" + product + "&productName=" + Uri.EscapeDataString(name));
                Assert.Contains("出发城市：杭州 类型：出境游", teams);
                Assert.Contains(team, teams);
                // The price calendar cell for the departure day shows adult 1000.00, child 500.00,
                // and 18 seats left after the two booked travellers.
                Assert.Contains("title=\"" + day + "\">成人 1000.00 儿童 500.00 余位 18", site.Get("/TeamPM/Tours/" + product));

                var page = site.Get("/TeamPM/QueryTeamModel?teamCode=" + team);
                Assert.Contains("<td id=\"tramState\">未处理</td>", page);
                Assert.Contains("<td>" + order + "</td>", page);

                // A 1001-character remark is refused with 操作失败！, so the remark has an upper length
                // limit; a short remark then succeeds and returns the detail page listing the
                // order.
                Assert.Equal("操作失败！", site.Post("/TeamPM/SaveLoading", Site.Form("teamCode", team, "remark", new string('拼', 1001))));
                Assert.Contains("<td>" + order + "</td>", site.Post("/TeamPM/SaveLoading", Site.Form("teamCode", team, "remark", "与别团拼团")));
                // Merging sets TramState 2, stores the remark on TeamGroup and writes an operation
                // record with OpState 2 and the text 外拼处理.
                Assert.Equal("2\t与别团拼团", Site.Sql("select TramState, Remark from TeamGroup where TramNum = '" + team + "'"));
                Assert.Equal("2\t外拼处理", Site.Sql("select OpState, OperatorContent from TeamOperateRecord where TeamNum = '" + team + "'"));
            }
        }

        [Fact]
        public void CancellingATeamLocksItsQuotaAndMailsTheNotice()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("不成团");
                var product = TeamOperationTests.OnLineProduct(site, name, "2032-07-01", "2032-07-02");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-07-01", "秦一", "秦一,1"));
                var kept = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-07-02", "许二", "许二,1"));
                // Mail files whose write time is at or after this moment, minus five seconds, are
                // the ones treated as written during this test.
                var before = DateTime.Now.AddSeconds(-5);

                // teamState 3 cancels only the 07-01 team: its quota row for that date becomes
                // locked (IsLock 1), while the 07-02 team and its quota row stay at 0.
                Assert.Equal("操作成功！", site.Post("/TeamPM/SaveTeamIsLock", Site.Form("teamCode", team, "teamState", "3")));
                Assert.Equal("3", Site.Sql("select TramState from TeamGroup where TramNum = '" + team + "'"));
                Assert.Equal("0", Site.Sql("select TramState from TeamGroup where TramNum = '" + kept + "'"));
                Assert.Equal("1", Site.Sql("select IsLock from HotQuota where InformationNum = '" + product + "' and Dates = '2032-07-01'"));
                Assert.Equal("0", Site.Sql("select IsLock from HotQuota where InformationNum = '" + product + "' and Dates = '2032-07-02'"));
                Assert.Equal("1\t不成团处理", Site.Sql("select OpState, OperatorContent from TeamOperateRecord where TeamNum = '" + team + "'"));
                Assert.Contains("<td id=\"tramState\">不成团</td>", site.Get("/TeamPM/QueryTeamModel?teamCode=" + team));

                // The notice is picked from the recent .eml files by finding the team code either
                // in the raw text or in the base64-decoded body.
                var mail = Directory.GetFiles(MailFolder(), "*.eml").Where(f => File.GetLastWriteTime(f) >= before)
                    .Select(f => File.ReadAllText(f, Encoding.UTF8)).FirstOrDefault(m => m.Contains(team) || DecodedContains(m, team));
                Assert.NotNull(mail);
                Assert.Contains("To: domestic@travel.example, followup@travel.example", mail);
                // The subject is compared in its RFC 2047 encoded form, exactly as written to the
                // file.
                Assert.Contains("Subject: =?utf-8?Q?=E4=B8=8D=E6=88=90=E5=9B=A2=E9=80=9A=E7=9F=A5=EF=BC=81?=", mail);

                // the notice goes out by the 不成团 step only, not by a request of its own
                var marker = Site.Unique("TD");
                // Requesting the SendMail route directly with a fresh marker must leave no mail
                // file, recent or old, that mentions the marker.
                site.Get("/TeamPM/SendMail?teamnum=" + marker + "&product=" + Site.Q(name) + "&routeType=1");
                Assert.DoesNotContain(Directory.GetFiles(MailFolder(), "*.eml").Select(f => File.ReadAllText(f, Encoding.UTF8)), m => m.Contains(marker) || DecodedContains(m, marker));
            }
        }

        /// <summary>
        /// Takes everything after the first blank line (CRLF CRLF) as the body, joins its wrapped
        /// lines and decodes it as base64 UTF-8; a body that is not base64 returns false instead of
        /// throwing. Without a blank line, IndexOf gives −1 and the substring starts at offset 3.
        /// </summary>
        private static bool DecodedContains(string mail, string text)
        {
            var body = mail.Substring(mail.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4).Replace("\r\n", "");
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(body)).Contains(text); }
            catch (FormatException) { return false; }
        }

        [Fact]
        public void AddedCostsOfATeamAreAddedListedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("附加成本"), "2032-08-01", "2032-08-01");
                var order = TeamOperationTests.MemberOrder(site, product, "2032-08-01", "何一", "何一,1");
                var team = TeamOperationTests.TeamOf(order);
                var resource = Site.Unique("ZY");
                // The resource is inserted straight into HotResources with a reserve price of 80
                // so the added-cost form has something to pick.
                Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, ResourcesType, IsValid, ReservePrice) values ('" + resource + "', '接机', 2, 2, 80)");

                Assert.Contains("name=\"TeamGroupModel.TramNum\" value=\"" + team + "\"", site.Get("/TeamPM/ModifyAddTeamSub?code=" + team));
                var list = site.Post("/TeamPM/AddTeamResource", Site.Form("TeamGroupModel.TramNum", team, "VtResourceCheckModel.OrdersCode", order, "VtResourceCheckModel.ResourcesCode", resource,
                    "VtResourceCheckModel.AdultManNum", "1", "VtResourceCheckModel.TotalPayable", "80"));
                // Expected row: order code, resource name, an empty column, 1 adult and the
                // payable amount 80.00.
                Assert.Contains("<td>" + order + "</td><td>接机</td><td></td><td>1</td><td>80.00</td>", list);
                // The added cost is stored as a VtResourceCheck row with IsFixed 2 for the team;
                // deleting it by that code removes it from the returned list and leaves a count of
                // 0.
                var check = Site.Sql("select ResourceCheckCode from VtResourceCheck where TeamNum = '" + team + "' and IsFixed = 2");
                Assert.DoesNotContain("接机", site.Post("/TeamPM/DeleteTeamResource", Site.Form("code", check, "tramNum", team)));
                Assert.Equal("0", Site.Sql("select count(*) from VtResourceCheck where TeamNum = '" + team + "' and IsFixed = 2"));
            }
        }

        [Fact]
        public void GroupInsuranceListsTeamsAndShowsATeamsInsurancePage()
        {
            using (var site = Site.SignedIn())
            {
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("团队保险"), "2032-09-01", "2032-09-01");
                var team = TeamOperationTests.TeamOf(TeamOperationTests.MemberOrder(site, product, "2032-09-01", "吕一", "吕一,1", "施二,2"));
                var list = site.Post("/Insurance/QueryTeam", Site.Form("TeamGroupModel.ProductCode", product, "PagedSetting.PagedIndex", "1"));
                Assert.Contains("<h1>团队保险</h1>", list);
                Assert.Contains("<a href=\"/Insurance/QueryTeamModel?teamCode=" + team + "\">" + team + "</a>", list);
                // The insurance page counts people from the order's two travellers.
                Assert.Contains("<td id=\"people\">2</td>", site.Get("/Insurance/QueryTeamModel?teamCode=" + team));
            }
        }
    }
}
