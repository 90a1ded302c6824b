/*
 * Exercises the payment-batch screens: receipts recorded per order are picked into a batch, lines
 * are deleted and offered again, and the batch is saved, listed, shown and exported. IndustryOrder
 * and MemberOrder create trade and member orders through the booking pages, Receipt records a
 * receipt on the order-manage page and reads back its code, and Batch looks up which batch holds a
 * receipt. Picking depends on the server session: AddOrdersPayIn keeps adding to the current batch
 * until it is saved, and after that the next pick opens a new batch. Each controller variant
 * stores its own PayInType, and the direct and industry screens offer only their own kind of
 * order.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 收款单（进账单）：订单管理页记下的收退款选进收款单、删分项、保存、详情与导出
    /// </summary>
    public class PayInBatchesTests
    {
        /// <summary>
        /// Two traveller records separated by a semicolon, each made of comma-separated fields. The
        /// same string goes to both the check step and the order post, so both see two adults.
        /// </summary>
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0";

        /// <summary>A 同业 customer with an order of 2 adults at 800 on 2031-07-01, booked through /Booking; returns the order code.</summary>
        private static string IndustryOrder(Site site, string product)
        {
            var customer = OrderManageTests.Customer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
            // Opening the distributor call screen with the customer's phone as the incoming number
            // puts that customer on the session before booking.
            site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + Site.Sql("select Phone from CrmDistributors where DistributorsCode = '" + customer + "'"));
            site.Get("/Booking/IBookingOrderCheck?line_id=" + product + "&out_date=2031-07-01&user_num=2&children_num=0&old_num=0&tourist_info=" + Uri.EscapeDataString("张三,13900000001")
                + "&visitor_info=" + Uri.EscapeDataString(Travellers) + "&PriceInfo=" + Uri.EscapeDataString("800|400|0|1600") + "&PayType=1&IsSum=1&totalInsurancePrice=0&DistributorCode=" + customer);
            // Two adults at 800 give the 1600 total in PriceInfo. The tests later split that total
            // into receipts of 600 and 1000 on one order.
            var code = site.Post("/Booking/AddCustomerOrder", Site.Form("line_id", product, "out_date", "2031-07-01", "user_num", "2", "children_num", "0", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", Travellers, "PriceInfo", "800|400|0|1600", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>A member (直客) order of 1 adult at 1000 on 2031-07-01, booked through /Booking; returns the order code.</summary>
        private static string MemberOrder(Site site, string product)
        {
            var mobile = "139" + new Random().Next(10000000, 99999999);
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", "王五", "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28"));
            // The call screen is opened again after registering, so the booking below is made for
            // the newly registered member.
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            var code = site.Post("/Booking/AddMemberOrder", BookingTests.Order(product, "2031-07-01", 1, 0, "1000|500|0|1000")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>A receipt recorded on the order-manage page (financeInOutMode 1 现金, 2 银行转账); returns its code.</summary>
        private static string Receipt(Site site, string order, string mode, string sum)
        {
            // payType 2 with a mode and a sum records one receipt. Its code is read as the newest
            // VtProceedsRefund row for the order, so two receipts recorded in turn each return
            // their own code.
            site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", mode, "sum", sum, "code", order));
            return Site.Sql("select ProceedsRefundCode from VtProceedsRefund where OrdersCode = '" + order + "' order by Id desc limit 1");
        }

        /// <summary>
        /// Returns the code of the batch that holds the receipt, or an empty string when no batch
        /// line holds it, as the last test checks after deletion.
        /// </summary>
        private static string Batch(string receipt)
        {
            return Site.Sql("select PayInCode from VtOrdersPayIn where ProceedsRefundCode = '" + receipt + "'");
        }

        [Fact]
        public void ReceiptsArePickedIntoABatchThatIsSavedShownAndExported()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("收款单线"), "2031-07-01", 1000, 800);
                var first = IndustryOrder(site, product);
                var second = IndustryOrder(site, product);
                var cash = Receipt(site, first, "1", "600");
                var bank = Receipt(site, first, "2", "1000");
                var other = Receipt(site, second, "2", "1600");

                Assert.Contains("/PayIn/SearchPayIn", site.Get("/Home/Default"));
                // Candidates for the first order include both of its receipts but not the second
                // order's receipt. This general screen also has no add-all-found action.
                var candidates = site.Get("/PayIn/SearchOrdersPayIn?OrdersCode=" + first);
                Assert.Contains("value=\"" + cash + "\"", candidates);
                Assert.Contains("value=\"" + bank + "\"", candidates);
                Assert.DoesNotContain(other, candidates);
                Assert.DoesNotContain("NewAddOrdersPayIn", candidates);

                // Each code is followed by a dollar sign, including the last. The batch code is
                // read from the page as PI plus eight digits, and the total is 600 + 1000 = 1600.
                var batch = site.Post("/PayIn/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", cash + "$" + bank + "$"));
                var code = Regex.Match(batch, "id=\"payincode\">(PI\\d{8})<").Groups[1].Value;
                Assert.Equal(code, Batch(cash));
                Assert.Contains("<span id=\"total\">1600.00</span>", batch);
                // the session keeps the batch: the next pick goes into it
                var added = site.Send(new HttpRequestMessage(HttpMethod.Post, Site.BaseUrl + "/PayIn/AddOrdersPayIn") { Content = new FormUrlEncodedContent(Site.Form("ProceedsRefundCodes", other + "$")) });
                Assert.Equal("utf-8", added.Content.Headers.ContentType.CharSet);
                Assert.Contains("<span id=\"total\">3200.00</span>", added.Content.ReadAsStringAsync().Result);
                Assert.Equal(code, Batch(other));
                // A receipt already in a batch is no longer offered as a candidate.
                Assert.DoesNotContain("value=\"" + cash + "\"", site.Get("/PayIn/SearchOrdersPayIn?OrdersCode=" + first));

                // a line picked by mistake is deleted and offered again
                var remaining = site.Post("/PayIn/DeleteOrdersPayIn", Site.Form("id", FinancePayInsTests.LineId(other)));
                Assert.Contains("<span id=\"total\">1600.00</span>", remaining);
                Assert.DoesNotContain(other, remaining);
                Assert.Contains("value=\"" + other + "\"", site.Get("/PayIn/SearchOrdersPayIn?OrdersCode=" + second));

                // The remarks are matched to lines by list index. The saved batch shows as
                // awaiting confirmation at 1600, stored as state 0 with PayInType 1 for this
                // screen.
                var list = site.Post("/PayIn/SaveOrdersPayIn", Site.Form("PayInCode", code, "VtOrdersPayInModelList[0].Id", FinancePayInsTests.LineId(cash), "VtOrdersPayInModelList[0].Remark", "首付",
                    "VtOrdersPayInModelList[1].Id", FinancePayInsTests.LineId(bank), "VtOrdersPayInModelList[1].Remark", ""));
                Assert.Matches(code + "</td><td>待确认单据</td><td>1600.00</td>", list);
                Assert.Equal("0\t1600.00\t1", Site.Sql("select PayInState, Total, PayInType from VtPayIn where PayInCode = '" + code + "'"));
                Assert.Equal("首付", Site.Sql("select Remark from VtOrdersPayIn where ProceedsRefundCode = '" + cash + "'"));
                // a batch the cashier has confirmed is not put back to 待确认单据 by saving it again
                Site.Sql("update VtPayIn set PayInState = 1 where PayInCode = '" + code + "'");
                // This save posts no PayInCode, so it acts on the batch still held in the session.
                site.Post("/PayIn/SaveOrdersPayIn", Site.Form("VtOrdersPayInModelList[0].Id", FinancePayInsTests.LineId(cash)));
                Assert.Equal("1", Site.Sql("select PayInState from VtPayIn where PayInCode = '" + code + "'"));
                Assert.Contains(code + "</td><td>已确认收款</td>", site.Get("/PayIn/SearchPayIn?PayInState=1"));

                // the next pick starts a new batch
                var next = site.Post("/PayIn/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", other + "$"));
                Assert.DoesNotContain(code, next);
                Assert.NotEqual(code, Batch(other));
                Assert.DoesNotContain(Batch(other), site.Get("/PayIn/SearchPayIn"));
                Assert.Contains(Batch(other) + "</td><td>未提交</td>", site.Get("/PayIn/SearchPayIn?PayInState=3"));

                var detail = site.Get("/PayIn/DetailPayIn?PayInCode=" + code);
                Assert.Contains("<td>" + cash + "</td><td>" + first + "</td>", detail);
                Assert.Contains("<td>现金</td><td>600.00</td>", detail);
                Assert.Contains("<td>银行转账</td><td>1000.00</td>", detail);
                Assert.Contains("<span id=\"total\">1600.00</span>", detail);

                // The export is tab-separated gb2312 text: one header row, one row per line ending
                // in a tab before the newline, and a closing total line. The cash line shows the
                // order's 1600 receivable beside this payment of 600.
                var response = site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + "/PayIn/ExportPayInExcel?PayInCode=" + code));
                Assert.Equal("application/ms-excel", response.Content.Headers.ContentType.MediaType);
                var text = Encoding.GetEncoding("gb2312").GetString(response.Content.ReadAsByteArrayAsync().Result);
                Assert.StartsWith("编号\t客户姓名\t团号\t出行日期\t旅游线路\t总人数\t总应收金额\t本次缴款金额\t签单员\t备注\t\n", text);
                Assert.Contains(first + "\t", text);
                Assert.Contains("\t1600.00\t600.00\t系统管理员\t首付\t\n", text);
                Assert.EndsWith("总计：1600.00元\n", text);
            }
        }

        [Fact]
        public void DirectBatchesOfferOnlyMemberOrdersAndCountRefundsAgainstTheTotal()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("直客线"), "2031-07-01", 1000, 800);
                var member = MemberOrder(site, product);
                var industry = IndustryOrder(site, product);
                var receipt = Receipt(site, member, "1", "1000");
                var industryReceipt = Receipt(site, industry, "1", "1600");
                // no screen records refunds here: one is written as the order-manage page writes receipts
                Site.Sql("insert into VtProceedsRefund (OrdersCode, ProceedsType, Money, OperateDate, ProceedsRefundCode, OpType, ChargerName, Type, ReceiveRefundSum, AddSum, ProceedsRefundDate) values ('"
                    + member + "', 2, 200, now(), 'RF" + member + "', 2, '系统管理员', 1, 200, 0, now())");

                // The direct screen offers the member receipt and the inserted refund but not the
                // trade order's receipt, and the industry screen does not offer the member
                // receipt.
                var candidates = site.Get("/DirectMoneyPayIn/SearchOrdersPayIn");
                Assert.Contains("value=\"" + receipt + "\"", candidates);
                Assert.Contains("value=\"RF" + member + "\"", candidates);
                Assert.DoesNotContain(industryReceipt, candidates);
                Assert.DoesNotContain(receipt, site.Get("/IndustryMoneyPayIn/SearchOrdersPayIn"));

                var batch = site.Post("/DirectMoneyPayIn/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", receipt + "$RF" + member + "$"));
                Assert.Contains("<span id=\"total\">800.00</span>", batch);
                var code = Batch(receipt);
                // Saved as PayInType 2, the batch appears on the direct list and under its
                // PayInState=0 filter, but not on the general PayIn list or the confirmed filter.
                site.Post("/DirectMoneyPayIn/SaveOrdersPayIn", Site.Form("VtOrdersPayInModelList[0].Id", FinancePayInsTests.LineId(receipt)));
                Assert.Equal("0\t800.00\t2", Site.Sql("select PayInState, Total, PayInType from VtPayIn where PayInCode = '" + code + "'"));
                Assert.Contains(code, site.Get("/DirectMoneyPayIn/SearchPayIn"));
                Assert.DoesNotContain(code, site.Get("/PayIn/SearchPayIn"));
                Assert.Contains(code, site.Get("/DirectMoneyPayIn/SearchPayIn?PayInState=0"));
                Assert.DoesNotContain(code, site.Get("/DirectMoneyPayIn/SearchPayIn?PayInState=1"));
            }
        }

        [Fact]
        public void PagedBatchesTakeRemarksAddAllFoundAndExportTheTemplateWithSubtotals()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("同业款线"), "2031-07-01", 1000, 800);
                var first = IndustryOrder(site, product);
                var second = IndustryOrder(site, product);
                var cash = Receipt(site, first, "1", "600");
                var bank = Receipt(site, first, "2", "1000");
                var late = Receipt(site, second, "2", "1600");

                Assert.Contains("value=\"" + cash + "\"", site.Get("/IndustryMoneyPayIns/SearchOrdersPayIn?OrdersCode=" + first));
                // PayInReamrks matches ProceedsRefundCodes position by position, both
                // dollar-separated. The bank receipt's remark contains an ampersand, which the XML
                // export must later escape.
                var batch = site.Post("/IndustryMoneyPayIns/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", cash + "$" + bank + "$", "PayInReamrks", "现付$转账&汇款$"));
                Assert.Contains("value=\"现付\"", batch);
                var code = Batch(cash);
                Assert.Equal("转账&汇款", Site.Sql("select Remark from VtOrdersPayIn where ProceedsRefundCode = '" + bank + "'"));

                // 按查询条件全部加入
                Assert.Contains("<span id=\"total\">3200.00</span>", site.Post("/IndustryMoneyPayIns/NewAddOrdersPayIn", Site.Form("OrdersCode", second)));
                Assert.Equal(code, Batch(late));
                Assert.Contains("<span id=\"total\">3200.00</span>", site.Post("/IndustryMoneyPayIns/NewAddOrdersPayIn", Site.Form("DistributorName", "fenye")));

                // A save with no fields still saves the session batch, with PayInType 4 for this
                // screen.
                site.Post("/IndustryMoneyPayIns/SaveOrdersPayIn", Site.Form());
                Assert.Equal("0\t3200.00\t4", Site.Sql("select PayInState, Total, PayInType from VtPayIn where PayInCode = '" + code + "'"));
                Assert.Contains(code, site.Get("/IndustryMoneyPayIns/SearchPayIn?PayInCode=" + code));
                Assert.Contains("<span id=\"total\">3200.00</span>", site.Get("/IndustryMoneyPayIns/DetailPayIn?PayInCode=" + code));

                // This screen exports spreadsheet XML filled from a template. Amounts are
                // subtotalled per payment mode: cash 600, bank 1000 + 1600 = 2600. The export also
                // has a row at index 15, a grand total of 3200, and no ${ placeholder left
                // unfilled.
                var xml = site.Get("/IndustryMoneyPayIns/ExportPayInExcel?PayInCode=" + code);
                Assert.Contains("<Data ss:Type=\"String\">" + code + "</Data>", xml);
                Assert.Contains(">转账&amp;汇款</Data>", xml);
                Assert.Contains("<Data ss:Type=\"String\">现金</Data></Cell><Cell><Data ss:Type=\"Number\">600.00</Data>", xml);
                Assert.Contains("<Data ss:Type=\"String\">银行转账</Data></Cell><Cell><Data ss:Type=\"Number\">2600.00</Data>", xml);
                Assert.Contains("<Row ss:Index=\"15\">", xml);
                Assert.Contains("<Data ss:Type=\"Number\">3200.00</Data></Cell></Row>", xml);
                Assert.DoesNotContain("${", xml);
            }
        }

        [Fact]
        public void DeletingALineLeavesTheRestOfTheBatchOnEachScreen()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("删分项线"), "2031-07-01", 1000, 800);
                var first = MemberOrder(site, product);
                var second = MemberOrder(site, product);
                var kept = Receipt(site, first, "1", "300");
                var dropped = Receipt(site, first, "2", "200");
                var single = Receipt(site, second, "1", "1000");
                var wrong = Receipt(site, second, "2", "50");

                // The remarks pair with the codes by position. Deleting the 200 line leaves 300
                // and offers that receipt again.
                site.Post("/DirectMoneyPayIns/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", kept + "$" + dropped + "$", "PayInReamrks", "定金&尾款$乙$"));
                var code = Batch(kept);
                var rest = site.Post("/DirectMoneyPayIns/DeleteOrdersPayIn", Site.Form("id", FinancePayInsTests.LineId(dropped)));
                Assert.Contains("<span id=\"total\">300.00</span>", rest);
                Assert.Contains("value=\"" + dropped + "\"", site.Get("/DirectMoneyPayIns/SearchOrdersPayIn?OrdersCode=" + first));
                // DirectMoneyPayIns saves as PayInType 2, like DirectMoneyPayIn, and its XML
                // export carries the direct-payment title and the escaped remark.
                site.Post("/DirectMoneyPayIns/SaveOrdersPayIn", Site.Form());
                Assert.Equal("0\t300.00\t2", Site.Sql("select PayInState, Total, PayInType from VtPayIn where PayInCode = '" + code + "'"));
                Assert.Contains("<td>定金&amp;尾款</td>", site.Get("/DirectMoneyPayIns/DetailPayIn?PayInCode=" + code));
                var xml = site.Get("/DirectMoneyPayIns/ExportPayInExcel?PayInCode=" + code);
                Assert.Contains("直客款收款单", xml);
                Assert.Contains(">定金&amp;尾款</Data>", xml);
                Assert.Contains("<Data ss:Type=\"String\">现金</Data></Cell><Cell><Data ss:Type=\"Number\">300.00</Data>", xml);

                // DirectSinglePayIn batches save as PayInType 3. Removing the 50 line leaves 1000,
                // and the text export starts with a department line before the header, with each
                // row led by receipt code then order code.
                site.Post("/DirectSinglePayIn/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", single + "$" + wrong + "$"));
                var singleCode = Batch(single);
                Assert.Contains("<span id=\"total\">1000.00</span>", site.Post("/DirectSinglePayIn/DeleteOrdersPayIn", Site.Form("id", FinancePayInsTests.LineId(wrong))));
                site.Post("/DirectSinglePayIn/SaveOrdersPayIn", Site.Form("VtOrdersPayInModelList[0].Id", FinancePayInsTests.LineId(single)));
                Assert.Equal("0\t1000.00\t3", Site.Sql("select PayInState, Total, PayInType from VtPayIn where PayInCode = '" + singleCode + "'"));
                var text = Encoding.GetEncoding("gb2312").GetString(site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + "/DirectSinglePayIn/ExportPayInExcel?PayInCode=" + singleCode)).Content.ReadAsByteArrayAsync().Result);
                Assert.StartsWith("缴款部门：", text);
                Assert.Contains("\n编号\t订单编号\t团号\t客户名称\t出行日期\t旅游线路\t总人数\t总应收金额\t本次缴款金额\t", text);
                Assert.Contains(single + "\t" + second + "\t", text);
                Assert.EndsWith("总计：1000.00元\n", text);

                // The remark is a single space. Once the only line is deleted, no batch line holds
                // the receipt, so Batch returns an empty string.
                site.Post("/IndustryMoneyPayIns/AddOrdersPayIn", Site.Form("ProceedsRefundCodes", wrong + "$", "PayInReamrks", " $"));
                Assert.DoesNotContain(wrong, site.Post("/IndustryMoneyPayIns/DeleteOrdersPayIn", Site.Form("id", FinancePayInsTests.LineId(wrong))));
                Assert.Equal("", Batch(wrong));

                // a pick posted without codes shows the error page
                Assert.Contains("id=\"error\"", site.Post("/PayIn/AddOrdersPayIn", Site.Form()));
            }
        }
    }
}
