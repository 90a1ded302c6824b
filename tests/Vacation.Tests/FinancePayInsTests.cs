/*
 * Exercises the finance screens on real orders. Each test creates a product and a customer, then
 * books 1600 orders through the call-centre and booking pages. It records receipts on the
 * order-manage page and groups them into a receipt batch before driving the audit, confirmation,
 * arrival, invoicing or report actions. Helpers return the codes that later steps pass on, so
 * Order needs ProductAndCustomer first, Receipt needs an order, and Batch needs its receipts.
 * State is checked through rendered HTML and by reading VtPayIn, VtOrdersPayIn and
 * VtProceedsRefund directly as tab-separated rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 单团缴款与收款确认、加款审核、单笔缴款、在线支付到账、财务开票、应收款报表，用预订下的同业订单与订单管理页记的收款
    /// </summary>
    public class FinancePayInsTests
    {
        /// <summary>
        /// Two travellers in the semicolon- and comma-separated form the booking pages take. The
        /// same string goes into the check URL and the order form.
        /// </summary>
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0";

        /// <summary>An on-line product with a B2B price of 800 on 2031-07-01 and a customer (同业); returns both codes.</summary>
        private static string[] ProductAndCustomer(Site site, string customer = "同业")
        {
            // Index 0 holds the product code and index 1 the customer code; Order relies on that
            // order.
            return new[] { OrderManageTests.Product(site, Site.Unique("财务线")), OrderManageTests.Customer(site, "Distributors", "AddDistributors", Site.Unique(customer)) };
        }

        /// <summary>An order of 2 adults at 800 (1600) placed for the customer through booking.</summary>
        private static string Order(Site site, string[] productAndCustomer)
        {
            // The order form below names no customer. Only these two earlier requests carry it:
            // the call-centre page opened with the customer's phone as the incoming number, and
            // the booking check with DistributorCode.
            site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + Site.Sql("select Phone from CrmDistributors where DistributorsCode = '" + productAndCustomer[1] + "'"));
            site.Get("/Booking/IBookingOrderCheck?line_id=" + productAndCustomer[0] + "&out_date=2031-07-01&user_num=2&children_num=0&old_num=0&tourist_info=" + Uri.EscapeDataString("张三,13900000001")
                + "&visitor_info=" + Uri.EscapeDataString(Travellers) + "&PriceInfo=" + Uri.EscapeDataString("800|400|0|1600") + "&PayType=1&IsSum=1&totalInsurancePrice=0&DistributorCode=" + productAndCustomer[1]);
            var form = Site.Form("line_id", productAndCustomer[0], "out_date", "2031-07-01", "user_num", "2", "children_num", "0", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", Travellers, "PriceInfo", "800|400|0|1600", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0");
            // Quotes are trimmed from the response body so the bare order code is returned.
            return site.Post("/Booking/AddCustomerOrder", form).Trim('"');
        }

        /// <summary>A receipt of sum (with added money up to addSum) recorded on the order-manage page; returns its code.</summary>
        private static string Receipt(Site site, string order, string mode, string sum, string addSum)
        {
            // payType is always 2 here. Mode 2 shows as 银行转账 in the exports and the report. addSum
            // minus sum is the added money; for example, 650 and 600 give the 50.00 checked in
            // exports. The new receipt is read back as the order's newest VtProceedsRefund row.
            site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", mode, "sum", sum, "addSum", addSum, "code", order));
            return Site.Sql("select ProceedsRefundCode from VtProceedsRefund where OrdersCode = '" + order + "' order by Id desc limit 1");
        }

        /// <summary>A receipt batch (同业收款单) of the receipts, picked and saved on its screen; returns the batch code.</summary>
        private static string Batch(Site site, params string[] receipts)
        {
            // Receipt codes are joined with each one followed by $, as in R1$R2$, which is the
            // format every pick list in these tests uses. The batch code, PI plus eight digits, is
            // scraped from the page shown before saving.
            var page = site.Post("/PayIn/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", string.Concat(receipts.Select(r => r + "$"))));
            var code = Regex.Match(page, "id=\"payincode\">(PI\\d{8})<").Groups[1].Value;
            var lines = new List<string> { "PayInCode", code };
            // The lines are queried before the save, so AddOrdersPayIn must already have written
            // one VtOrdersPayIn line per receipt. Each line id is then posted as an indexed list
            // field.
            for (var i = 0; i < receipts.Length; i++)
                lines.AddRange(new[] { "VtOrdersPayInModelList[" + i + "].Id", LineId(receipts[i]) });
            site.Post("/PayIn/SaveOrdersPayIn", Site.Form(lines.ToArray()));
            return code;
        }

        /// <summary>The batch line of a receipt.</summary>
        internal static string LineId(string receipt)
        {
            // Gives the line id used in the Yes and No lists. Returns an empty string once the
            // line is deleted, as AduitNo does.
            return Site.Sql("select Id from VtOrdersPayIn where ProceedsRefundCode = '" + receipt + "'");
        }

        private static string PayIn(string code)
        {
            // State and total come back joined by a tab; for example, 2\t650.00.
            return Site.Sql("select PayInState, Total from VtPayIn where PayInCode = '" + code + "'");
        }

        private static string Line(string id)
        {
            return Site.Sql("select State from VtOrdersPayIn where Id = '" + id + "'");
        }

        private static string Receive(string receipt)
        {
            // IsPay and IsReceive joined by a tab. The tests expect 0\t0 for a receipt freed from
            // its batch, 1\t1 once it has arrived, and 1\t2 for added money awaiting its second
            // confirmation.
            return Site.Sql("select IsPay, IsReceive from VtProceedsRefund where ProceedsRefundCode = '" + receipt + "'");
        }

        /// <summary>
        /// Two receipts form a batch of 1650.00: the first has sum 600 and addSum 650, the second
        /// 1000 and 1000.
        /// </summary>
        [Fact]
        public void SinglePayInConfirmsBillsThenCollection()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site);
                var first = Order(site, pc);
                var second = Order(site, pc);
                var r1 = Receipt(site, first, "2", "600", "650");
                var r2 = Receipt(site, second, "1", "1000", "1000");
                var batch = Batch(site, r1, r2);
                string l1 = LineId(r1), l2 = LineId(r2);

                var index = site.Get("/SinglePayIn/SearchSinglePayIn?PayInCode=" + batch);
                // The batch total is the sum of the addSum values: 650 + 1000.
                Assert.Contains("<td>" + batch + "</td><td>同业</td><td>1650.00</td><td>待确认单据</td>", index);

                // 单据：第一笔通过，第二笔退回（退回的收款可再缴款，缴款单金额去掉它）
                var detail = site.Post("/SinglePayIn/AddOrdersPayIn", Site.Form("PayInCode", batch, "YesOrdersPayInCodes", l1 + "$", "NoOrdersPayInCodes", l2 + "$"));
                Assert.Contains("<td>" + first + "</td>", detail);
                Assert.Equal("1", Line(l1));
                Assert.Equal("3", Line(l2));
                // Returning the second line takes its 1000 out of the batch, leaving 650.00, and
                // moves the batch to state 2.
                Assert.Equal("2\t650.00", PayIn(batch));
                Assert.Equal("0\t0", Receive(r2));
                Assert.Contains("<td>" + batch + "</td><td>同业</td><td>650.00</td><td>待确认收款</td>", site.Get("/SinglePayIn/SearchCommon?QueryPayInState=2&PayInCode=" + batch));

                // 确认收款：行已收款，收款到账，缴款单已确认收款；订单的实付款在记收款时已记入，不再变
                Assert.Contains("确认收款", site.Get("/SinglePayIn/DetailCommon?PayInCode=" + batch + "&payInState=2"));
                site.Post("/SinglePayIn/SureCollection", Site.Form("PayInCode", batch, "YesOrdersPayInCodes", l1 + "$"));
                Assert.Equal("2", Line(l1));
                Assert.Equal("1\t650.00", PayIn(batch));
                Assert.Equal("1\t1", Receive(r1));
                Assert.Equal("600.00", Site.Sql("select TotalPaid from VtOrders where OrdersCode = '" + first + "'"));
                Assert.Contains("<td>" + batch + "</td><td>同业</td><td>650.00</td><td>已确认收款</td>", site.Get("/SinglePayIn/SearchCommon?QueryPayInState=1&PayInCode=" + batch));

                // 导出：制表符分隔，不含退回的行，总计为应收款之和
                var response = site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + "/SinglePayIn/ExportPayInExcel?PayInCode=" + batch));
                Assert.StartsWith("jiaodan", response.Content.Headers.ContentDisposition.FileName);
                // The export is read as raw bytes and decoded as gb2312 so that the Chinese header
                // row compares correctly.
                var export = Encoding.GetEncoding("gb2312").GetString(response.Content.ReadAsByteArrayAsync().Result);
                Assert.StartsWith("编号\t客户姓名\t团号\t出行日期\t旅游线路\t总人数\t总应收金额\t本次缴款金额\t签单员\t备注\t\n", export);
                Assert.Contains("\t2\t1600.00\t600.00\t系统管理员\t", export);
                Assert.DoesNotContain("1000.00", export);
                // Only the first line is exported, so the total equals its 600.00 payment rather
                // than the 650 addSum.
                Assert.EndsWith("总计：600.00元\n", export);
            }
        }

        /// <summary>
        /// Empty Yes and No lists leave the line at state 0. The later SureCollection on that line
        /// then changes nothing: the batch stays at state 0 with 500.00, and the receipt stays
        /// 1\t0.
        /// </summary>
        [Fact]
        public void PickingNothingChangesNoLine()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site);
                var receipt = Receipt(site, Order(site, pc), "1", "500", "500");
                var batch = Batch(site, receipt);
                var l1 = LineId(receipt);
                site.Post("/SinglePayIn/AddOrdersPayIn", Site.Form("PayInCode", batch, "YesOrdersPayInCodes", "", "NoOrdersPayInCodes", ""));
                site.Post("/SinglePayIn/SureCollection", Site.Form("PayInCode", batch, "YesOrdersPayInCodes", l1 + "$"));
                Assert.Equal("0", Line(l1));
                Assert.Equal("0\t500.00", PayIn(batch));
                Assert.Equal("1\t0", Receive(receipt));
            }
        }

        /// <summary>
        /// SinglePayIns works on batches still at state 0, shown as 系统审核中. AduitNo deletes the
        /// line, and AduitYes marks the remaining receipt arrived.
        /// </summary>
        [Fact]
        public void SinglePayInsAuditsReceiptsAndExportsTheBatch()
        {
            using (var site = Site.SignedIn())
            {
                // The & in the customer name checks that the exports escape it as &amp;.
                var pc = ProductAndCustomer(site, "山水&国旅");
                var r1 = Receipt(site, Order(site, pc), "2", "600", "650");
                var r2 = Receipt(site, Order(site, pc), "1", "1000", "1000");
                var batch = Batch(site, r1, r2);
                string l1 = LineId(r1), l2 = LineId(r2);
                Assert.Contains("<td>" + batch + "</td>", site.Get("/SinglePayIns/SearchSinglePayIn?PayInCode=" + batch));
                Assert.Contains("系统审核中", site.Get("/SinglePayIns/DetailCommon?PayInCode=" + batch + "&payInState=0"));

                // 不通过：行删除，收款可再缴款，缴款单金额重算；通过：收款到账
                var page = site.Post("/SinglePayIns/AduitNo", Site.Form("PayInCode", batch, "YesOrdersPayInCodes", l2 + "$"));
                Assert.DoesNotContain("<tr><td>" + l2 + "</td>", page);
                Assert.Equal("", Line(l2));
                Assert.Equal("0\t0", Receive(r2));
                Assert.Equal("0\t650.00", PayIn(batch));
                site.Post("/SinglePayIns/AduitYes", Site.Form("PayInCode", batch, "YesOrdersPayInCodes", l1 + "$"));
                Assert.Equal("1\t1", Receive(r1));

                // The export is SpreadsheetML. The 600, 50 and 650 cells are checked in both the
                // styled row form and the indexed row form, and the sheet must expand to eight
                // rows.
                var export = site.Get("/SinglePayIns/ExportPayInExcel?PayInCode=" + batch);
                Assert.Contains("<Worksheet ss:Name=\"单团缴款\">", export);
                Assert.Contains("<Data ss:Type=\"String\">银行转账</Data>", export);
                Assert.Contains("<Data ss:Type=\"Number\">600.00</Data></Cell><Cell ss:StyleID=\"s64\"><Data ss:Type=\"Number\">50.00</Data></Cell><Cell ss:StyleID=\"s64\"><Data ss:Type=\"Number\">650.00</Data>", export);
                Assert.Contains("<Data ss:Type=\"Number\">600.00</Data></Cell><Cell ss:Index=\"8\"><Data ss:Type=\"Number\">50.00</Data></Cell><Cell ss:Index=\"9\"><Data ss:Type=\"Number\">650.00</Data>", export);
                Assert.Contains("ss:ExpandedRowCount=\"8\"", export);
                Assert.Contains(">山水&amp;国旅", export);
            }
        }

        /// <summary>
        /// Only receipts whose addSum exceeds sum appear in the added-money list: 680 over 600 and
        /// 320 over 300 do, while 500 over 500 does not. SureAdditionMoney moves the first to
        /// IsReceive 2, and SureAdditionMoneyYes moves it on to 1.
        /// </summary>
        [Fact]
        public void AdditionMoneyIsAuditedThenArrives()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site, "山水&国旅");
                var order = Order(site, pc);
                var added = Receipt(site, order, "2", "600", "680");
                var rejected = Receipt(site, Order(site, pc), "1", "300", "320");
                var plain = Receipt(site, Order(site, pc), "1", "500", "500");
                var batch = Batch(site, added, rejected, plain);

                var list = site.Get("/SinglePayIns/SearchAdditionMoney?IsReceive=0");
                Assert.Contains("<td>" + added + "</td><td>" + order + "</td>", list);
                Assert.Contains("<td>" + rejected + "</td>", list);
                Assert.DoesNotContain("<td>" + plain + "</td>", list);

                site.Post("/SinglePayIns/SureAdditionMoney", Site.Form("IsReceive", "0", "YesProceedsRefundCodes", added + "$"));
                Assert.Equal("1\t2", Receive(added));
                Assert.Contains("<td>" + added + "</td>", site.Get("/SinglePayIns/SearchAdditionMoney?IsReceive=2"));
                site.Post("/SinglePayIns/SureAdditionMoneyYes", Site.Form("IsReceive", "2", "YesProceedsRefundCodes", added + "$"));
                Assert.Equal("1\t1", Receive(added));

                // 不通过：收款退出缴款单，缴款单金额重算
                site.Post("/SinglePayIns/SureAdditionMoneyNo", Site.Form("IsReceive", "0", "YesProceedsRefundCodes", rejected + "$"));
                Assert.Equal("0\t0", Receive(rejected));
                // The batch held 680 + 320 + 500 = 1500. Dropping the rejected 320 leaves 1180.00.
                Assert.Equal("0\t1180.00", PayIn(batch));

                var export = site.Get("/SinglePayIns/NewExportPayInExcel?IsReceive=1");
                Assert.Contains("<Worksheet ss:Name=\"加款审核\">", export);
                Assert.Contains("<Data ss:Type=\"String\">" + order + "</Data>", export);
                Assert.Contains(">山水&amp;国旅", export);
                // The row for this order must show sum 600.00 and added money 80.00, which is 680
                // minus 600.
                Assert.Contains("<Data ss:Type=\"String\">系统管理员</Data></Cell><Cell ss:StyleID=\"s71\"><Data ss:Type=\"Number\">600.00</Data></Cell><Cell ss:StyleID=\"s71\"><Data ss:Type=\"Number\">80.00</Data>", export);
            }
        }

        /// <summary>
        /// SinglePayment confirms a whole batch in one step. A state-0 batch of one 1600 receipt
        /// must move to state 1 with the receipt arrived, and the PayInState search must follow it
        /// from the 0 list to the 1 list.
        /// </summary>
        [Fact]
        public void SinglePaymentConfirmsArrival()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site);
                var order = Order(site, pc);
                var receipt = Receipt(site, order, "1", "1600", "1600");
                var batch = Batch(site, receipt);

                Assert.Contains("<td>" + batch + "</td><td>同业</td><td>1600.00</td><td>待确认单据</td>", site.Get("/SinglePayment/SearchPayIn?PayInCode=" + batch + "&PayInState=0"));
                Assert.DoesNotContain("<td>" + batch + "</td>", site.Get("/SinglePayment/SearchPayIn?PayInCode=" + batch + "&PayInState=1"));
                var detail = site.Get("/SinglePayment/DetailPayIn?payInCode=" + batch);
                Assert.Contains("<td>" + order + "</td>", detail);
                Assert.Contains("确认到账", detail);

                Assert.Contains("已确认到账", site.Post("/SinglePayment/ConfirmDaozhang", Site.Form("payInCode", batch)));
                Assert.Equal("1\t1600.00", PayIn(batch));
                Assert.Equal("1\t1", Receive(receipt));
                Assert.Contains("<td>" + batch + "</td><td>同业</td><td>1600.00</td><td>已确认收款</td>", site.Get("/SinglePayment/SearchPayIn?PayInCode=" + batch + "&PayInState=1"));
            }
        }

        [Fact]
        public void OnlinePaymentsArriveOneOrAll()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site);
                var order = Order(site, pc);
                // 在线支付由外部支付网关回写（不在本程序中）
                var trade1 = Site.Unique("T");
                var trade2 = Site.Unique("T");
                var trade3 = Site.Unique("T");
                // Three payment rows are written directly for one order: two on channel 1 and one
                // on channel 2. Only trade1's id is read back, for the single confirmation.
                Site.Sql("insert into PayNewOrderNo (OrdersCode, TradeNo, PayChannel, PayMoney) values ('" + order + "', '" + trade1 + "', 1, 500), ('" + order + "', '" + trade2 + "', 2, 600), ('" + order + "', '" + trade3 + "', 1, 500)");
                var id1 = Site.Sql("select Id from PayNewOrderNo where TradeNo = '" + trade1 + "'");

                var index = site.Get("/OnlinePay/SearchOnlinePay?OrdersCode=" + order);
                Assert.Contains("<td>" + order + "</td><td>" + trade1 + "</td><td>支付宝</td><td>500.00</td>", index);
                Assert.Contains("确认中", site.Get("/OnlinePay/DetailCommon?PayNewOrderId=" + id1 + "&IsArrive=0"));

                // ConfirmMoney settles one row by id, and the returned page must show it as
                // arrived by the signed-in administrator.
                var one = site.Post("/OnlinePay/ConfirmMoney", Site.Form("Id", id1));
                Assert.Contains("<span id=\"state\">已到账</span>", one);
                Assert.Contains("系统管理员", one);
                Assert.Equal("1", Site.Sql("select IsArrive from PayNewOrderNo where Id = " + id1));

                // ConfirmMoneyAll takes trade numbers as a $-terminated list and settles each one
                // named.
                site.Post("/OnlinePay/ConfirmMoneyAll", Site.Form("YesTradeNos", trade2 + "$" + trade3 + "$"));
                // Rows come back newline-separated in id order, so all three must now be arrived.
                Assert.Equal("1\n1\n1", Site.Sql("select IsArrive from PayNewOrderNo where OrdersCode = '" + order + "' order by Id"));
                var confirmed = site.Get("/OnlinePay/SearchCommon?QueryIsArrive=1&OrdersCode=" + order);
                Assert.Contains("<td>" + trade2 + "</td><td>财付通</td><td>600.00</td>", confirmed);
                Assert.Contains("<option value=\"1\">支付宝</option>", confirmed);
                Assert.DoesNotContain("<td>" + trade2 + "</td>", site.Get("/OnlinePay/SearchCommon?QueryIsArrive=0&OrdersCode=" + order));
            }
        }

        /// <summary>
        /// AddInvoiceMessage stores two detail lines for the order, of 900 and 100. Only the 900
        /// line is billed, and saveInvoice writes its invoice code and open flag into
        /// VtFakturierung.
        /// </summary>
        [Fact]
        public void InvoicesAreSearchedAndBilled()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site);
                var order = Order(site, pc);
                site.Post("/B2CInvoice/AddInvoiceMessage?code=" + order, Site.Form("txttitle1", "杭州某公司", "txtContent1", "旅游费", "txtMoney1", "900", "txttitle2", "张三", "txtContent2", "会务费", "txtMoney2", "100"));
                // The two lines differ in amount, so Amount = 900 picks the first line's
                // DetaiCode.
                var line = Site.Sql("select DetaiCode from VtInvoiceDetail where OrdersCode = '" + order + "' and Amount = 900");

                var page = site.Get("/Invoice/SearchInvoice?IsOpenBill=0&OrderCode=" + order);
                Assert.Contains("<td>" + order + "</td>", page);
                Assert.Contains("<td>" + line + "</td><td>杭州某公司</td><td>旅游费</td><td>900.00</td>", page);

                site.Post("/Invoice/saveInvoice", Site.Form("Fakturierungmodel.DetailCode", line, "Fakturierungmodel.InvoiceCode", "FP0001", "Fakturierungmodel.Isopenbill", "1"));
                Assert.Equal("FP0001\t1", Site.Sql("select InvoiceCode, Isopenbill from VtFakturierung where DetailCode = '" + line + "'"));
                var billed = site.Get("/Invoice/SearchInvoice?IsOpenBill=1&OrderCode=" + order);
                Assert.Contains("<td>" + line + "</td><td>杭州某公司</td><td>旅游费</td><td>900.00</td><td>FP0001</td>", billed);
                // The billed search must list only the line just billed, so the 100 line with 会务费
                // stays out.
                Assert.DoesNotContain("会务费", billed);

                // 改发票号不另起一行
                site.Post("/Invoice/saveInvoice", Site.Form("Fakturierungmodel.DetailCode", line, "Fakturierungmodel.InvoiceCode", "FP0002", "Fakturierungmodel.Isopenbill", "1"));
                Assert.Equal("FP0002\t1", Site.Sql("select InvoiceCode, Isopenbill from VtFakturierung where DetailCode = '" + line + "'"));
            }
        }

        /// <summary>
        /// Two arrived receipts (650 and 1000) and one open receipt (300) share a single report
        /// day. Only the arrived two must be counted, and a type-1 query must find none of them.
        /// </summary>
        [Fact]
        public void ReceivablesReportTotalsArrivedReceiptsAndExports()
        {
            using (var site = Site.SignedIn())
            {
                var pc = ProductAndCustomer(site);
                var first = Order(site, pc);
                var second = Order(site, pc);
                var r1 = Receipt(site, first, "2", "600", "650");
                var r2 = Receipt(site, second, "2", "1000", "1000");
                var open = Receipt(site, second, "2", "300", "300");
                // 两笔到账，一笔未到账；到账日期取一个别的数据不用的日子
                var day = new DateTime(2040, 1, 1).AddDays(new Random().Next(20000)).ToString("yyyy-MM-dd");
                // IsReceive and the date are written straight to the table rather than through the
                // confirmation screens.
                Site.Sql("update VtProceedsRefund set IsReceive = 1, ProceedsRefundDate = '" + day + " 10:00' where ProceedsRefundCode in ('" + r1 + "', '" + r2 + "')");
                Site.Sql("update VtProceedsRefund set ProceedsRefundDate = '" + day + " 11:00' where ProceedsRefundCode = '" + open + "'");

                var query = "GetMoneyStartDate=" + day + "&GetMoneyEndDate=" + day + "&ReceivablesType=2";
                var page = site.Get("/ReceivablesReport/SearchReceivablesReport?" + query);
                Assert.Contains("<td>" + first + "</td>", page);
                Assert.Contains("<td>同业</td><td>系统管理员</td><td>" + Site.Sql("select DistributorsName from VtOrders where OrdersCode = '" + first + "'") + "</td>", page);
                Assert.Contains("<td>银行转账</td><td></td><td>600.00</td><td>50.00</td><td>650.00</td>", page);
                // sumReceive is 600 + 1000 = 1600.00, and sumAdd is 650 + 1000 = 1650.00.
                Assert.Contains("<span id=\"sumReceive\">1600.00</span>，收入总金额 <span id=\"sumAdd\">1650.00</span>", page);
                Assert.Contains("共 2 条", page);
                Assert.Contains("共 0 条", site.Get("/ReceivablesReport/SearchReceivablesReport?GetMoneyStartDate=" + day + "&GetMoneyEndDate=" + day + "&ReceivablesType=1"));

                var export = site.Get("/ReceivablesReport/ExportReceivablesDataToExcel?" + query);
                Assert.Contains("<Worksheet ss:Name=\"应收款报表\">", export);
                Assert.Contains("<Data ss:Type=\"String\">" + second + "</Data>", export);
                // The export repeats the totals in indexed cells 10 to 12: 1600.00 receivable,
                // 50.00 added and 1650.00 income.
                Assert.Contains("<Cell ss:Index=\"10\"><Data ss:Type=\"Number\">1600.00</Data></Cell><Cell ss:Index=\"11\"><Data ss:Type=\"Number\">50.00</Data></Cell><Cell ss:Index=\"12\"><Data ss:Type=\"Number\">1650.00</Data>", export);
                Assert.Contains("ss:ExpandedRowCount=\"9\"", export);

                // 未填附加金额的收款也导出，加款项与收入总金额空着
                var plain = Receipt(site, first, "2", "100", "");
                Site.Sql("update VtProceedsRefund set IsReceive = 1, ProceedsRefundDate = '" + day + " 12:00' where ProceedsRefundCode = '" + plain + "'");
                // The empty Number cell must follow directly after the 100.00 sum cell.
                Assert.Contains("<Data ss:Type=\"Number\">100.00</Data></Cell><Cell ss:StyleID=\"s74\"><Data ss:Type=\"Number\"></Data>", site.Get("/ReceivablesReport/ExportReceivablesDataToExcel?" + query));
            }
        }
    }
}
