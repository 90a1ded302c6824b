/*
 * Drives order invoicing and add-on products through the web screens, checking both rendered pages
 * and database rows read back with Site.Sql. Judging by the assertions, that result joins columns
 * with tabs and rows with newlines. MemberOrder books fresh orders on products made by
 * BookingTests.OnLineProduct. AddInvoiceMessage stores the invoice lines of one order, GetSumMoney
 * and SavaInvoiceMoney sum chosen orders or lines and open them, and Search finds them. Add-ons
 * are saved through SaveAddOn and then searched, invalidated, counted on orders and exported.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 订单发票（发票信息、发票列表与查询、合计、开票）与附加产品（维护、查询、有效性、统计与导出）
    /// </summary>
    public class InvoicesTests
    {
        /// <summary>A member order for two adults placed through booking (a caller on the call-centre screen); returns its code.</summary>
        private static string MemberOrder(Site site, string product, string date, decimal price, decimal insurance, string insuranceAddOn = "")
        {
            // The random eight-digit suffix after 139 gives each order an eleven-digit caller
            // number of its own.
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=139" + new Random().Next(10000000, 99999999));
            // Two adults at the adult price; for example, a price of 1000 gives a total of 2000.
            var total = (2 * price).ToString();
            // PriceInfo joins the price, half the price, 0 and the total with '|', so a price of
            // 1000 gives "1000|500|0|2000". The new code comes back wrapped in double quotes,
            // which Trim removes.
            var code = site.Post("/Booking/AddMemberOrder", Site.Form("line_id", product, "out_date", date, "user_num", "2", "children_num", "0", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", "张三,1,1,310101199001011234,13900000001,1,0;李四,2,1,310101199101011234,13900000002,1,0",
                "PriceInfo", price + "|" + (price / 2) + "|0|" + total, "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", insurance.ToString(), "insurance", insuranceAddOn, "IsInvoice", "1")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>
        /// An isOpenBill of "-1" leaves the opened state unfiltered, while "1" and "0" keep only
        /// opened or only unopened lines. The other filters stay at their catch-all values.
        /// </summary>
        private static string Search(Site site, string orderCode, string isOpenBill = "-1")
        {
            return site.Get("/B2CInvoice/SearchResult?PagedIndex=1&OrderCode=" + orderCode + "&OrderState=-1&PayState=-1&IsOpenBill=" + isOpenBill + "&DetailItem=-1");
        }

        [Fact]
        public void InvoiceLinesOfAnOrderAreEnteredEditedAndFound()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/B2CInvoice/InvoiceIndex", site.Get("/Home/Default"));
                var product = BookingTests.OnLineProduct(site, Site.Unique("发票"), "2032-03-01", 1000, 0, 20);
                // Insurance of 60 is added to the order, but it is left out of the invoiceable
                // money checked next.
                var order = MemberOrder(site, product, "2032-03-01", 1000, 60);

                var page = site.Get("/B2CInvoice/InitInvoice?code=" + order);
                // 2 × 1000 = 2000; the 60 of insurance is not counted.
                Assert.Contains("可开票金额 <span id=\"fpMoney\">2000.00</span>", page);
                Assert.Contains("name=\"txtMoney1\"", page);

                // Each line is posted as numbered txttitleN, txtContentN and txtMoneyN fields,
                // which the saved row shows as title, item and amount.
                Assert.Contains("保存成功", site.Post("/B2CInvoice/AddInvoiceMessage?code=" + order, Site.Form("txttitle1", "杭州某公司", "txtContent1", "旅游费", "txtMoney1", "800")));
                Assert.Equal("杭州某公司\t旅游费\t800.00", Site.Sql("select DetailTitle, DetailItem, Amount from VtInvoiceDetail where OrdersCode = '" + order + "'"));
                // Saving also writes an order record that carries the current invoiced amount.
                Assert.Contains("当前开票金额：800", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + order + "'"));

                // the unopened lines are replaced by what the form posts
                site.Post("/B2CInvoice/AddInvoiceMessage?code=" + order, Site.Form("txttitle1", "杭州某公司", "txtContent1", "旅游费", "txtMoney1", "900", "txttitle2", "张三", "txtContent2", "会务费", "txtMoney2", "100"));
                // Ordered by Id, only the two posted lines remain, and the earlier 800 line is
                // gone.
                Assert.Equal("旅游费\t900.00\n会务费\t100.00", Site.Sql("select DetailItem, Amount from VtInvoiceDetail where OrdersCode = '" + order + "' order by Id"));

                var found = Search(site, order);
                Assert.Contains("<td>" + order + "</td>", found);
                Assert.Contains("杭州某公司 / 旅游费 / 900.00 / 未开票", found);
                Assert.Contains("共 1 条", found);
                // No line has been opened yet, so IsOpenBill=1 finds nothing; an unknown order
                // code finds nothing either.
                Assert.Contains("共 0 条", Search(site, order, "1"));
                Assert.Contains("共 0 条", Search(site, "DD99999999"));
            }
        }

        [Fact]
        public void ChosenOrdersAreSummedAndInvoiced()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("开票"), "2032-03-02", 500, 0, 20);
                var first = MemberOrder(site, product, "2032-03-02", 500, 0);
                var second = MemberOrder(site, product, "2032-03-02", 500, 0);

                // ordercodes repeats once per chosen order. Each order is 2 × 500 = 1000, so at
                // most 2000 can be invoiced.
                var sum = site.Get("/B2CInvoice/GetSumMoney?SumMoney=0&DetailItem=&DetailTitle=&ordercodes=" + first + "&ordercodes=" + second);
                Assert.Contains("最多可开票 <span id=\"sumMoney\">2000.00</span>", sum);
                Assert.Equal("true", site.Post("/B2CInvoice/SavaInvoiceMoney", Site.Form("ordercodes", first + "," + second, "detailcodes", "", "Amount", "1500", "DetailTitle", "某公司", "DetailItem", "旅游费")));
                // the amount fills the first order up to its maximum, the rest goes to the next
                Assert.Equal(first + "\t1000.00\t1\n" + second + "\t500.00\t1",
                    Site.Sql("select d.OrdersCode, d.Amount, f.Isopenbill from VtInvoiceDetail d join VtFakturierung f on f.DetailCode = d.DetaiCode where d.OrdersCode in ('" + first + "', '" + second + "') order by d.OrdersCode"));
                // Each opened line gets an invoice of its own through VtFakturierung, and its
                // SumMoney equals the line's amount.
                Assert.Equal("1000.00\n500.00", Site.Sql("select i.SumMoney from VtInvoice i join VtFakturierung f on f.InvoiceCode = i.InvoiceCode join VtInvoiceDetail d on d.DetaiCode = f.DetailCode where d.OrdersCode in ('" + first + "', '" + second + "') order by d.OrdersCode"));
                Assert.Contains("某公司 / 旅游费 / 500.00 / 已开票", Search(site, second, "1"));
                // The second order's only line is opened, so the unopened filter finds nothing.
                Assert.Contains("共 0 条", Search(site, second, "0"));

                // a chosen unopened line is summed by its own amount and opened with the new title
                site.Post("/B2CInvoice/AddInvoiceMessage?code=" + second, Site.Form("txttitle1", "张三", "txtContent1", "会务费", "txtMoney1", "300"));
                // The new line is found by its amount. Chosen lines are posted as the order code,
                // an underscore and the line's DetaiCode.
                var line = Site.Sql("select DetaiCode from VtInvoiceDetail where OrdersCode = '" + second + "' and Amount = 300");
                // With a line chosen, the sum is that line's 300 rather than what remains of the
                // order.
                Assert.Contains("<span id=\"sumMoney\">300.00</span>", site.Get("/B2CInvoice/GetSumMoney?SumMoney=0&DetailItem=&DetailTitle=&ordercodes=" + second + "&detailcodes=" + second + "_" + line));
                site.Post("/B2CInvoice/SavaInvoiceMoney", Site.Form("ordercodes", second, "detailcodes", second + "_" + line, "Amount", "300", "DetailTitle", "李四", "DetailItem", "会务费"));
                // Opening the line overwrites its title with the DetailTitle posted, so 张三 becomes
                // 李四.
                Assert.Equal("李四\t1", Site.Sql("select d.DetailTitle, f.Isopenbill from VtInvoiceDetail d join VtFakturierung f on f.DetailCode = d.DetaiCode where d.DetaiCode = '" + line + "'"));

                // opened lines stay when the order's invoice lines are saved again
                site.Post("/B2CInvoice/AddInvoiceMessage?code=" + second, Site.Form("txttitle1", "王五", "txtContent1", "旅游费", "txtMoney1", "100"));
                // Three lines remain: the 500 and 300 lines opened earlier and the new 100 line.
                Assert.Equal("3", Site.Sql("select count(*) from VtInvoiceDetail where OrdersCode = '" + second + "'"));
                Assert.Contains("李四</td><td>会务费</td><td>300.00</td><td>已开票", site.Get("/B2CInvoice/InitInvoice?code=" + second));
            }
        }

        [Fact]
        public void InvoiceableMoneyLeavesOutInsuranceAndCancelRefundsAndTakesTheStorePrice()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("可开票"), "2032-03-03", 800, 0, 20);
                var order = MemberOrder(site, product, "2032-03-03", 800, 50);
                // 2 × 800 + 50 insurance = 1650.
                Assert.Equal("1650.00", Site.Sql("select TotalAccounts from VtOrders where OrdersCode = '" + order + "'"));
                // The invoiceable money is 1600, without the 50 of insurance.
                Assert.Contains("<span id=\"fpMoney\">1600.00</span>", site.Get("/B2CInvoice/InitInvoice?code=" + order));

                // Two refund rows are written straight to the table. Only the 200 row of
                // ExpenditureType 11 is taken off (1600 − 200 = 1400); the 30 row of type 3 is
                // not.
                Site.Sql("insert into VtProceedsRefund (OrdersCode, ProceedsType, Money, OperateDate, ExpenditureType, ReceiveRefundSum) values ('" + order + "', 2, 200, now(), 11, 200), ('" + order + "', 2, 30, now(), 3, 30)");
                Assert.Contains("<span id=\"fpMoney\">1400.00</span>", site.Get("/B2CInvoice/InitInvoice?code=" + order));

                // an order of a 同业 customer may be invoiced up to the store price shown on the B2C side when that is more
                Site.Sql("update VtOrders set OrderSource = 3 where OrdersCode = '" + order + "'");
                Site.Sql("update HotQuota set StorePrice = 1000 where InformationNum = '" + product + "'");
                // A store price of 1000, above the sale price of 800, raises the invoiceable money
                // above 1400.
                Assert.Contains("<span id=\"fpMoney\">1750.00</span>", site.Get("/B2CInvoice/InitInvoice?code=" + order));
                Site.Sql("update HotQuota set StorePrice = 700 where InformationNum = '" + product + "'");
                // A store price of 700, below the sale price, brings the result back to 1400.
                Assert.Contains("<span id=\"fpMoney\">1400.00</span>", site.Get("/B2CInvoice/InitInvoice?code=" + order));
            }
        }

        /// <summary>
        /// An empty edit creates a new add-on, and a code in edit updates that add-on. The code is
        /// read back by name, so names must be unique, and after a rename the new name finds the
        /// same row.
        /// </summary>
        internal static string SaveAddOn(Site site, string name, string type, string department, string edit = "")
        {
            site.Post("/SubOrders/Save", Site.Form("Edit", edit, "SubOrdersDetailCode", edit, "SubOrdersName", name, "XmlKey", type, "Deparmentcode", department, "TramState", "1"));
            return Site.Sql("select SubOrdersDetailCode from SubOrdersDetail where SubOrdersName = '" + name + "'");
        }

        [Fact]
        public void AddOnProductsAreAddedEditedSearchedAndInvalidated()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/SubOrders/SubOrderIndex", site.Get("/Home/Default"));
                var form = site.Get("/SubOrders/Init");
                Assert.Contains("<option value=\"1\">签证</option>", form);
                // The type list and the department list are offered as options on the add-on form.
                Assert.Contains("<option value=\"BM03\">签证部</option>", form);

                var name = Site.Unique("签证");
                var code = SaveAddOn(site, name, "1", "BM03");
                // Add-on codes are FJ followed by eight digits.
                Assert.Matches("^FJ\\d{8}$", code);
                // DepartmentName is filled in from the department code, and a new add-on starts
                // with IsValid at 1.
                Assert.Equal("1\tBM03\t签证部\t1\t1", Site.Sql("select XmlKey, Deparmentcode, DepartmentName, TramState, IsValid from SubOrdersDetail where SubOrdersDetailCode = '" + code + "'"));
                // The new add-on is offered on the page that adds detail items to an order.
                Assert.Contains("<td>" + code + "</td><td>" + name + "</td>", site.Get("/OrderManage/InitAddDetailOrder?code="));
                // Check answers "true" only for a name that already exists.
                Assert.Equal("true", site.Post("/SubOrders/Check", Site.Form("SubOrdersName", name)));
                Assert.Equal("false", site.Post("/SubOrders/Check", Site.Form("SubOrdersName", name + "无")));

                Assert.Contains("<td>" + name + "</td>", site.Get("/SubOrders/SubOrderIndex"));
                Assert.Contains("value=\"" + name + "\"", site.Get("/SubOrders/Init?Edit=" + code));
                var renamed = name + "改";
                // Saving with the code keeps that code.
                Assert.Equal(code, SaveAddOn(site, renamed, "5", "BM04", code));
                // The department name follows the new code BM04.
                Assert.Equal("5\t票务部", Site.Sql("select XmlKey, DepartmentName from SubOrdersDetail where SubOrdersDetailCode = '" + code + "'"));

                var found = site.Get("/SubOrders/SearchSubOrder?SubOrdersName=" + Site.Q(renamed) + "&XmlKey=5&Deparmentcode=BM04&IsValid=");
                Assert.Contains("<td>" + code + "</td>", found);
                // Type 5 is shown as 其他.
                Assert.Contains("<td>其他</td>", found);
                // Filtering on type 1 leaves out the add-on, which is now type 5.
                Assert.DoesNotContain(code, site.Get("/SubOrders/SearchSubOrder?SubOrdersName=" + Site.Q(renamed) + "&XmlKey=1&Deparmentcode=&IsValid="));

                // Validity is changed through a GET with IsValid=0.
                site.Get("/SubOrders/IsValid?SubOrdersDetailCode=" + code + "&IsValid=0");
                Assert.Equal("0", Site.Sql("select IsValid from SubOrdersDetail where SubOrdersDetailCode = '" + code + "'"));
                // An invalid add-on drops out of the order's add-detail list and is found only
                // under IsValid=0.
                Assert.DoesNotContain(code, site.Get("/OrderManage/InitAddDetailOrder?code="));
                Assert.DoesNotContain(code, site.Get("/SubOrders/SearchSubOrder?SubOrdersName=" + Site.Q(renamed) + "&XmlKey=&Deparmentcode=&IsValid=1"));
                Assert.Contains(code, site.Get("/SubOrders/SearchSubOrder?SubOrdersName=" + Site.Q(renamed) + "&XmlKey=&Deparmentcode=&IsValid=0"));
            }
        }

        [Fact]
        public void AddOnsSoldOnOrdersAreCountedAndExported()
        {
            using (var site = Site.SignedIn())
            {
                var product = BookingTests.OnLineProduct(site, Site.Unique("附加"), "2032-03-04", 600, 0, 20);
                var name = Site.Unique("保险");
                var code = SaveAddOn(site, name, "2", "BM01");
                // an add-on sold on the order: the insurance chosen on booking
                var order = MemberOrder(site, product, "2032-03-04", 600, 160, code);
                // The add-on is offered as an option on the booking detail page of the product.
                Assert.Contains("<option value=\"" + code + "\">" + name + "</option>", site.Get("/Booking/MemberDetailTravel?line_id=" + product));

                // type=0 returns the full page; type=1, below, returns the list without the
                // layout.
                var count = site.Get("/SubOrders/SubOrderCountIndex?type=0&SubOrdersName=" + Site.Q(name) + "&XmlKey=&Deparmentcode=&OrderCode=");
                Assert.Contains("<td>" + order + "</td>", count);
                Assert.Contains("<td>国内部</td>", count);
                Assert.Contains("<td>160.00</td>", count);
                Assert.Contains("<td>2032-03-04</td>", count);
                Assert.Contains("共 1 条", count);
                var part = site.Get("/SubOrders/SubOrderCountIndex?type=1&SubOrdersName=" + Site.Q(name) + "&XmlKey=&Deparmentcode=&OrderCode=");
                Assert.DoesNotContain("<html>", part);
                Assert.Contains("<td>" + order + "</td>", part);
                // The add-on belongs to BM01, so filtering on BM02 finds nothing.
                Assert.Contains("共 0 条", site.Get("/SubOrders/SubOrderCountIndex?type=0&SubOrdersName=" + Site.Q(name) + "&XmlKey=&Deparmentcode=BM02&OrderCode="));

                // The rename adds an '&', which the spreadsheet export must escape as &amp;. The
                // name filter still finds the row, because the new name contains the old one.
                SaveAddOn(site, name + "&意外", "2", "BM01", code);
                // The export is an XML spreadsheet, and every cell carries an ss:Type.
                var export = site.Post("/SubOrders/ExportReceivablesDataToExcel", Site.Form("SubOrdersName", name, "XmlKey", "", "Deparmentcode", "", "OrderCode", ""));
                Assert.Contains("<Data ss:Type=\"String\">附加产品名称</Data>", export);
                Assert.Contains("<Data ss:Type=\"String\">" + name + "&amp;意外</Data>", export);
                // Amounts are written as Number cells, while names are written as String cells.
                Assert.Contains("<Data ss:Type=\"Number\">160.00</Data>", export);
                Assert.Contains("<Data ss:Type=\"String\">线路</Data>", export);
            }
        }
    }
}
