/*
 * Drives the B2C follow-up desk through HTTP calls on a signed-in Site and checks each step twice:
 * in the returned HTML and directly in the database through Site.Sql. Orders are booked with
 * MemberOrder, located inside list HTML with Row, and their two state columns are read with State.
 * The tests compare those columns as one tab-separated string, such as 1\t101. The claiming tests
 * first release every claim held by the signed-in employee, because the desk caps how many orders
 * one employee may hold. Each test books against its own uniquely named product, so tests never
 * share orders.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// B2C 跟单台：三个订单列表、查询、查看、领用（5 单上限与锁定）、处理、备注、修改付款、放弃、外呼确认、清位、附件下载
    /// </summary>
    public class OrdersB2CTests
    {
        /// <summary>
        /// Employee whose VtOrdersGet rows are set to OrdersGetState 0 at the start of the claiming
        /// tests, so claims left by earlier runs do not count toward the cap.
        /// </summary>
        private const string AdminEmployeeId = "00000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Set after the first successful registration, so later MemberOrder calls book for the
        /// same member. xUnit builds a new instance per test, so each test registers exactly once.
        /// </summary>
        private bool member;

        /// <summary>
        /// Books one adult for the given product and date through AddMemberOrder and returns the
        /// order code, which must be DD followed by eight digits. On the first call it registers
        /// the member the booking is made for.
        /// </summary>
        private string MemberOrder(Site site, string product, string date)
        {
            if (!member)
            {
                // the caller registered on the call-centre screen becomes the member on the line
                var mobile = "139" + new System.Random().Next(10000000, 99999999);
                Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", "张三", "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
                member = true;
            }
            // Trim removes the quotes around the code returned as a JSON string.
            var code = site.Post("/Booking/AddMemberOrder", BookingTests.Order(product, date, 1, 0, "1000|0|0|1000")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>
        /// Returns the first table row whose first cell links to ShowOrder for this code. The lazy
        /// .*? stops at that row's own closing tag. When no row matches, the result is an empty
        /// string, so a Contains check on it fails.
        /// </summary>
        private static string Row(string list, string code)
        {
            return Regex.Match(list, "<tr><td><a href=\"/B2C/ShowOrder\\?code=" + code + "\">.*?</tr>").Value;
        }

        /// <summary>
        /// Returns OrderState and OperateState separated by a tab. A freshly booked order reads
        /// 1\t101, a claimed one 1\t102, and a confirmed one 6\t104.
        /// </summary>
        private static string State(string code)
        {
            return Site.Sql("select OrderState, OperateState from VtOrders where OrdersCode = '" + code + "'");
        }

        [Fact]
        public void FollowUpDeskListsClaimsManagesAndConfirmsBookedOrders()
        {
            using (var site = Site.SignedIn())
            {
                Site.Sql("update VtOrdersGet set OrdersGetState = 0 where OrdersGetEmployee = '" + AdminEmployeeId + "'");
                Assert.Contains("/B2C/OrderIndex", site.Get("/Home/Default"));
                var product = BookingTests.OnLineProduct(site, Site.Unique("跟单"), "2031-08-01", 1000, 0);
                var first = MemberOrder(site, product, "2031-08-01");
                var second = MemberOrder(site, product, "2031-08-01");
                Assert.Equal("1\t101", State(first));
                Assert.Equal("1", Site.Sql("select OrderSource from VtOrders where OrdersCode = '" + first + "'"));

                var index = site.Get("/B2C/OrderIndex");
                // Cuts the index page from the processing section's id to the disposal section's
                // id, so Row only searches the pending list. The disposal and complete sections
                // below are cut the same way, and the complete section runs to the end of the
                // page.
                var processing = index.Substring(index.IndexOf("id=\"processing\""), index.IndexOf("id=\"disposal\"") - index.IndexOf("id=\"processing\""));
                // An unclaimed order links to OpenOrder with state 102, the operate state that
                // claiming moves it to.
                Assert.Contains("/B2C/OpenOrder?code=" + first + "&state=102&IsNormalProcess=0", Row(processing, first));
                Assert.Contains("新订单", Row(processing, second));

                // claim: the manage page, the claim stored, the order in my list
                var manage = site.Get("/B2C/OpenOrder?code=" + first + "&state=102&IsNormalProcess=0");
                Assert.Contains("<td id=\"code\">" + first + "</td>", manage);
                Assert.Contains("<td id=\"operateState\">跟单领用</td>", manage);
                Assert.Contains("value=\"处理完成\"", manage);
                Assert.Equal("1\t102", State(first));
                // Claiming also stores a VtOrdersGet row with OperatState 102 and OrdersGetState
                // 1; the 1 is what marks the order as held.
                Assert.Equal("102\t1", Site.Sql("select OperatState, OrdersGetState from VtOrdersGet where OrdersCode = '" + first + "'"));
                index = site.Get("/B2C/OrderIndex");
                var disposal = index.Substring(index.IndexOf("id=\"disposal\""), index.IndexOf("id=\"complete\"") - index.IndexOf("id=\"disposal\""));
                Assert.Contains("/B2C/ManageOrder?code=" + first, Row(disposal, first));

                // remark, payment
                var remarks = site.Post("/B2C/InsertRemark?code=" + first, Site.Form("OrdersCode", first, "OperateContent", "客人要求靠窗"));
                Assert.Contains("客人要求靠窗", remarks);
                // The read-back below shows IsOnLinePay also stored as 2, and the final pay time
                // stored with seconds added.
                site.Post("/B2C/UpdatePay", Site.Form("OrdersCode", first, "PayType", "2", "FinalPayTime", "2031-07-20 12:00", "IsSum", "2"));
                Assert.Equal("2\t2031-07-20 12:00:00\t2\t2", Site.Sql("select PayType, FinalPayTime, IsSum, IsOnLinePay from VtOrders where OrdersCode = '" + first + "'"));
                var shown = site.Get("/B2C/ShowOrder?code=" + first);
                Assert.Contains("月结", shown);
                // The order page keeps a history entry for the remark and for the payment change,
                // each with the new value in braces.
                Assert.Contains("新增的订单备注内容{客人要求靠窗}", shown);
                Assert.Contains("修改了订单支付方式{月结", shown);

                // search: by code, and an empty search lists direct orders
                var found = site.Post("/B2C/SearchOrder", Site.Form("OrdersCode", first, "PagedIndex", "1", "OrderState", "0", "PayState", "0", "PayType", "0"));
                Assert.Contains(">" + first + "</a>", found);
                Assert.DoesNotContain(">" + second + "</a>", found);
                // A search with only the page index lists the second order too, whereas the code
                // filter above excluded it. A code that matches nothing returns the no-match
                // message.
                var all = site.Post("/B2C/SearchOrder", Site.Form("PagedIndex", "1"));
                Assert.Contains(">" + second + "</a>", all);
                Assert.Contains("没有符合条件的订单", site.Post("/B2C/SearchOrder", Site.Form("OrdersCode", "DD-none", "PagedIndex", "1")));

                // confirm: out of my list into the completed one
                site.Get("/B2C/OkOrder?code=" + first);
                Assert.Equal("6\t104", State(first));
                Assert.Equal("104\t0", Site.Sql("select OperatState, OrdersGetState from VtOrdersGet where OrdersCode = '" + first + "'"));
                index = site.Get("/B2C/OrderIndex");
                var complete = index.Substring(index.IndexOf("id=\"complete\""));
                Assert.Contains("外呼确认订单", Row(complete, first));

                // abandon: back to the pending list
                site.Get("/B2C/OpenOrder?code=" + second + "&state=102&IsNormalProcess=0");
                var back = site.Get("/B2C/AbandonOrder?code=" + second + "&action=B2C&state=103");
                Assert.Contains("id=\"processing\"", back);
                Assert.Equal("1\t103", State(second));
                Assert.Contains("跟单角色:放弃了对订单领用", site.Get("/B2C/ShowOrder?code=" + second));
            }
        }

        [Fact]
        public void ClaimingIsCappedAndLockedToTheHolder()
        {
            using (var site = Site.SignedIn())
            {
                Site.Sql("update VtOrdersGet set OrdersGetState = 0 where OrdersGetEmployee = '" + AdminEmployeeId + "'");
                var product = BookingTests.OnLineProduct(site, Site.Unique("上限"), "2031-08-02", 800, 0);
                // Eight orders: six to fill this employee's claims, one to be refused, and one to
                // be held by another employee.
                var codes = new string[8];
                for (int i = 0; i < codes.Length; i++) codes[i] = MemberOrder(site, product, "2031-08-02");
                for (int i = 0; i < 6; i++)
                    Assert.Contains("跟单领用", site.Get("/B2C/OpenOrder?code=" + codes[i] + "&state=102&IsNormalProcess=0"));
                // more than five held: the next claim is refused and the order stays new
                Assert.Contains("当前领用订单数量不能超过5个", site.Get("/B2C/OpenOrder?code=" + codes[6] + "&state=102&IsNormalProcess=0"));
                // The refused claim leaves the order at its booked state, 1\t101.
                Assert.Equal("1\t101", State(codes[6]));

                // an order held by someone else cannot be claimed
                Site.Sql("insert ignore into Employee (EmployeeId, LoginId, Code, Name, Logincode, Password) values ('00000000-0000-0000-0000-0000000000e2', '00000000-0000-0000-0000-0000000000e3', 'E0802', '李跟单', 'ligendan', 'x')");
                Site.Sql("insert into VtOrdersGet (OrdersCode, OrdersGetEmployee, CheckInDate, OrdersGetState, OperatState) values ('" + codes[7] + "', '00000000-0000-0000-0000-0000000000e2', now(), 1, 102)");
                // Releases this employee's six claims again, so the cap message cannot appear in
                // place of the held-by-another message.
                Site.Sql("update VtOrdersGet set OrdersGetState = 0 where OrdersGetEmployee = '" + AdminEmployeeId + "'");
                Assert.Contains("当前订单正在被[李跟单]处理", site.Get("/B2C/OpenOrder?code=" + codes[7] + "&state=102&IsNormalProcess=0"));
                Assert.Equal("1\t101", State(codes[7]));

                // taking over an order in another desk's hands is recorded as such
                Site.Sql("update VtOrders set OperateState = 501 where OrdersCode = '" + codes[6] + "'");
                site.Get("/B2C/OpenOrder?code=" + codes[6] + "&state=102&IsNormalProcess=1");
                Assert.Equal("1", Site.Sql("select count(*) from VtOrdersRecord where OrdersCode = '" + codes[6] + "' and OperateContent = '强行介入-跟单领用'"));
            }
        }

        [Fact]
        public void ClearBitFreesSeatsOnceAndFilesDownload()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("清位"), "2031-08-03", 600, 0);
                var code = MemberOrder(site, product, "2031-08-03");
                // After the one-adult booking the product's quota shows 1 used seat. Clearing
                // twice must end at 0, not -1, so ClearBit frees the order's seats only once.
                var used = "select q.UsedQuota from HotQuota q where q.InformationNum = '" + product + "'";
                Assert.Equal("1", Site.Sql(used));
                site.Get("/B2C/ClearBit?code=" + code);
                site.Get("/B2C/ClearBit?code=" + code);
                Assert.Equal("0", Site.Sql(used));

                // a file stored on this machine's FTP folder downloads through its stored URL
                var name = Site.Unique("ticket") + ".txt";
                // The upload goes to the local FTP server on the port in VACATION_FTP_PORT, or
                // 2121 when it is unset. The file is then registered in VtOrdersFile under the
                // site's base URL, and DownLoad must return the uploaded UTF-8 text.
                using (var ftp = new WebClient { Credentials = new NetworkCredential("vacation", "vacation") })
                    ftp.UploadData("ftp://127.0.0.1:" + (System.Environment.GetEnvironmentVariable("VACATION_FTP_PORT") ?? "2121") + "/upload/documents/" + name, System.Text.Encoding.UTF8.GetBytes("行程单"));
                Site.Sql("insert into VtOrdersFile (OrdersCode, FileName, FileUrl, CreateDate) values ('" + code + "', '行程单', '" + Site.BaseUrl + "/upload/documents/" + name + "', now())");
                var id = Site.Sql("select FileId from VtOrdersFile where OrdersCode = '" + code + "'");
                Assert.Contains("/B2C/DownLoad?RecordId=" + id, site.Get("/B2C/ShowOrder?code=" + code));
                Assert.Equal("行程单", site.Get("/B2C/DownLoad?RecordId=" + id));
            }
        }
    }
}
