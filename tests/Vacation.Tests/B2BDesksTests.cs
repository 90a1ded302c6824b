/*
 * Runs the 同业 and 门店 order desks end to end over HTTP. The helpers build an on-line product with a
 * one-day quota, register a calling customer and place booking orders. The tests then walk each
 * order through claiming, abandoning, confirming, refunding, clearing, paying and signing off.
 * Orders move between desk sections by their OperateState, which the tests read from VtOrders and
 * sometimes set by SQL to jump to a later stage; claims are read from VtOrdersGet. Orders places
 * its bookings right after the screen-pop and passes no customer code, so the helpers must run in
 * the order product, customer, orders.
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
    /// 同业与门店订单台：同业跟单、同业资源操作、同业签单（含确认收款页）、门店签单，订单由预订下单
    /// </summary>
    public class B2BDesksTests
    {
        /// <summary>
        /// Used as the parent organisation of every customer added in CallingCustomer.
        /// </summary>
        private const string Root = "00000000-0000-0000-0000-000000000000";
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";
        /// <summary>
        /// Two travellers separated by a semicolon, each a comma-separated record. It matches
        /// user_num 2 in the booking form.
        /// </summary>
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0";

        /// <summary>
        /// A product on line with a B2B price for one day, and a customer (同业 or 门店) calling in.
        /// </summary>
        private static string Product(Site site, string date, string productType = "1")
        {
            // The product is saved as a multipart form. Here each field name is wrapped in quotes
            // in its part header.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", Site.Unique("同业台线路"),
                "Type", "2", "ProductType", productType, "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "出发前一天通知"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The product code is read from the saved page. It is empty if the page has no element
            // with id "code".
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", "2", "RewardMoney", "0"));
            // SaveChannels' answer is not parsed, so the channel code of type 2 is read back from
            // HotChannels.
            var channelCode = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = 2");
            // 20 seats on the single given date at 800 per adult and 400 per child. Two adults
            // make the 1600 total that later assertions expect.
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channelCode, "StartDate", date, "EndDate", date,
                "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", "800", "QuotaModel.ChildSellPrice", "400", "QuotaModel.StorePrice", "0"));
            // The same form is reused to submit for audit, audit and put on line. The three calls
            // must run in this order.
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return code;
        }

        /// <summary>A customer added through the customer screens, then calling in (the distributor screen-pop); returns its code.</summary>
        private static string CallingCustomer(Site site, string controller, string action, string name)
        {
            // A random eight-digit number after 021 gives each customer its own phone. The
            // screen-pop looks the customer up by that number.
            var phone = "021" + new Random().Next(10000000, 99999999);
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.Nature", "2", "Distributor.IndustryNature", "2",
                "Distributor.ClientSource", "1", "Distributor.Phone", phone, "Distributor.CreateBy", AdminLoginId, "OrganModel.CreatedBy", AdminLoginId))
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            site.Post("/" + controller + "/" + action, content);
            // The code is found by name, so the name must be unique, which is why callers pass
            // Site.Unique names.
            var code = Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
            // The screen-pop page for the customer's number must list the customer's code.
            Assert.Contains("<td>" + code + "</td>", site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + phone));
            return code;
        }

        /// <summary>Orders placed through booking by a 同业 customer (shop: false) or a 门店 (shop: true).</summary>
        private static string[] Orders(Site site, bool shop, int count, string productType = "1")
        {
            // 同业 orders travel on 2031-08-01 and 门店 orders on 2031-08-02.
            var date = "2031-08-0" + (shop ? "2" : "1");
            var product = Product(site, date, productType);
            if (shop) CallingCustomer(site, "ShopManage", "AddShop", Site.Unique("门店"));
            else CallingCustomer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
            var codes = new string[count];
            for (var i = 0; i < count; i++)
            {
                // The booking action answers with the order code in quotes, which Trim removes.
                // PriceInfo totals 1600 for the two adults.
                codes[i] = site.Post(shop ? "/Booking/AddShopOrder" : "/Booking/AddCustomerOrder", Site.Form("line_id", product, "out_date", date, "user_num", "2", "children_num", "0", "old_num", "0",
                    "tourist_info", "张三,13900000001", "visitor_info", Travellers, "PriceInfo", "800|400|0|1600", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
                // OrderSource is expected to be 4 for 门店 bookings and 3 for 同业 bookings.
                Assert.Equal(shop ? "4" : "3", Site.Sql("select OrderSource from VtOrders where OrdersCode = '" + codes[i] + "'"));
            }
            return codes;
        }

        private static string State(string code)
        {
            return Site.Sql("select OperateState from VtOrders where OrdersCode = '" + code + "'");
        }

        private static string Held(string code)
        {
            // Joins the OperatState of every active claim (OrdersGetState 1). ifnull turns "no
            // claim" into the empty string that the tests compare against.
            return Site.Sql("select ifnull(group_concat(OperatState), '') from VtOrdersGet where OrdersCode = '" + code + "' and OrdersGetState = 1");
        }

        private static string Section(string page, string id)
        {
            // The section runs from the div's opening tag to the first closing div after it, so a
            // nested div would cut it short. A missing section fails with the id as the message.
            var start = page.IndexOf("<div id=\"" + id + "\">", StringComparison.Ordinal);
            Assert.True(start >= 0, id);
            return page.Substring(start, page.IndexOf("</div>", start, StringComparison.Ordinal) - start);
        }

        [Fact]
        public void B2BFollowUpDeskClaimsConfirmsAndFindsOrders()
        {
            using (var site = Site.SignedIn())
            {
                var codes = Orders(site, false, 2);
                // The 门店 order must not reach the 同业 desk's waiting list.
                var shop = Orders(site, true, 1)[0];
                var waiting = Section(site.Get("/B2B/OrderIndex"), "ProcessingEvent");
                Assert.Contains("/B2B/OpenOrder?action=B2B&code=" + codes[0] + "&state=201&IsNormalProcess=1", waiting);
                Assert.Contains(codes[1], waiting);
                Assert.DoesNotContain(shop, waiting);

                // Opening with IsNormalProcess=1 leaves the order at 101 and logs a record
                // starting with 强行介入-.
                Assert.Contains("<td id=\"OrdersCode\">" + codes[0] + "</td>", site.Get("/B2B/OpenOrder?action=B2B&code=" + codes[0] + "&state=201&IsNormalProcess=1"));
                Assert.Equal("101", State(codes[0]));
                Assert.Equal("强行介入-", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + codes[0] + "'").Substring(0, 5));
                Assert.Contains("/B2B/TYSignOK?code=" + codes[0], site.Get("/B2B/ManageOrder?code=" + codes[0]));
                Assert.Contains("<h1>同业跟单</h1>", site.Get("/B2B/TYSignOK?code=" + codes[0]));
                // Multi-column results come back tab-separated. TYSignOK moves the order to 203
                // with OrderState 5, which puts it in the CompleteEvent section.
                Assert.Equal("203\t5", Site.Sql("select OperateState, OrderState from VtOrders where OrdersCode = '" + codes[0] + "'"));
                Assert.Contains(codes[0], Section(site.Get("/B2B/OrderIndex"), "CompleteEvent"));

                // The state is set by SQL so the order comes back to the waiting list with
                // IsNormalProcess=0 in its link.
                Site.Sql("update VtOrders set OperateState = 504 where OrdersCode = '" + codes[1] + "'");
                var open = "/B2B/OpenOrder?action=B2B&code=" + codes[1] + "&state=201&IsNormalProcess=0";
                Assert.Contains(open, Section(site.Get("/B2B/OrderIndex"), "ProcessingEvent"));
                Assert.Contains("<td id=\"OrdersCode\">" + codes[1] + "</td>", site.Get(open));
                Assert.Equal("201", State(codes[1]));
                Assert.Equal("201", Held(codes[1]));
                var index = site.Get("/B2B/OrderIndex");
                // Once claimed, the order leaves the waiting list for the DisplsealEvent section,
                // which offers abandoning at 202.
                Assert.Contains("/B2B/AbandonOrder?action=B2B&code=" + codes[1] + "&state=202", Section(index, "DisplsealEvent"));
                Assert.DoesNotContain(codes[1], Section(index, "ProcessingEvent"));
                site.Get("/B2B/AbandonOrder?action=B2B&code=" + codes[1] + "&state=202");
                Assert.Equal("202", State(codes[1]));
                // An abandoned order is listed again in the paged waiting list.
                Assert.Contains(open, site.Get("/B2B/ProcessingEvent?PageIndex=1"));

                var found = site.Post("/B2B/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", codes[1], "CreateDate3", "2031-08-01", "CreateDate4", "2031-08-01", "PageIndex", "1"));
                Assert.Contains("共 1 条", found);
                Assert.Contains(codes[1], found);
                // A creation-date range that misses the order gives 0 results, and the 门店 order is
                // not found on this desk at all.
                Assert.Contains("共 0 条", site.Post("/B2B/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", codes[1], "CreateDate3", "2031-09-01", "PageIndex", "1")));
                Assert.Contains("共 0 条", site.Post("/B2B/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", shop, "PageIndex", "1")));
            }
        }
    

        [Fact]
        public void B2BResourceDeskClaimsConfirmedOrdersApprovesRefundsAndClearsSeats()
        {
            using (var site = Site.SignedIn())
            {
                // The third order's product has product type 2. TYSignOK is called on all three so
                // they reach the resource desk.
                var codes = Orders(site, false, 2).Concat(Orders(site, false, 1, "2")).ToArray();
                foreach (var code in codes)
                    site.Get("/B2B/TYSignOK?code=" + code);
                var open = "/B2BResource/OpenOrder?action=B2BResource&code=" + codes[0] + "&state=412";
                Assert.Contains(open, Section(site.Get("/B2BResource/ResourceIndex"), "ProcessingEvent"));
                Assert.Contains("value=\"制作成团通知书\"", site.Get(open));
                Assert.Equal("412", State(codes[0]));
                Assert.Equal("412", Held(codes[0]));
                // Opening at 412 claims the order and logs 同业成团领用 as its latest record.
                Assert.Equal("同业成团领用", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + codes[0] + "' order by Id desc limit 1"));
                var index = site.Get("/B2BResource/ResourceIndex");
                Assert.Contains("/B2BResource/AbandonOrder?action=B2BResource&code=" + codes[0] + "&state=413", Section(index, "DisplsealEvent"));
                Assert.DoesNotContain(codes[0], Section(index, "ProcessingEvent"));
                // Abandoning at 413 drops the claim and shows the desk again.
                Assert.Contains("<h1>同业资源操作</h1>", site.Get("/B2BResource/AbandonOrder?action=B2BResource&code=" + codes[0] + "&state=413"));
                Assert.Equal("413", State(codes[0]));
                Assert.Equal("", Held(codes[0]));
                Assert.Contains(open, site.Get("/B2BResource/ProcessingEvent?PageIndex=1"));
                Assert.Contains("<td id=\"OrdersCode\">" + codes[0] + "</td>", site.Get("/B2BResource/ShowOrder?code=" + codes[0]));
                var found = site.Post("/B2BResource/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", codes[0], "CreateDate1", DateTime.Today.ToString("yyyy-MM-dd"), "PageIndex", "1"));
                Assert.Contains("共 1 条", found);
                Assert.Contains(open, found);

                // a paid order cancelled on the follow-up page with a refund requested goes to refund approval (507),
                // an unpaid one (not a group tour) cancelled on the 同业跟单 desk to clearing (513)
                site.Post("/OrderManage/SaveSum", Site.Form("code", codes[1], "sum", "500", "financeInOutMode", "2"));
                // The cancel link carries the URL-encoded follow-up page as its return address,
                // and the page must offer exactly this link.
                var cancel = "/B2CSubPage/CancelOrder?code=" + codes[1] + "&state=204&url=%2fB2B%2fManageOrder%3faction%3dB2B%26code%3d" + codes[1];
                Assert.Contains(cancel, site.Get("/B2B/ManageOrder?code=" + codes[1]));
                Assert.Contains("window.parent.location.href = '/B2B/ManageOrder?action=B2B", site.Post(cancel, Site.Form("cancelType", "1", "reason", "客人取消")));
                var refund = "/B2CSubPage/RequestRefundment?code=" + codes[1] + "&url=/B2B/OrderIndex";
                Assert.Contains(refund, site.Get("/B2B/ManageOrder?code=" + codes[1]));
                site.Post(refund, Site.Form("RefundType", "2", "RefundMoney", "500", "ProcedureFee", "0", "Reason", "客人取消"));
                // After the refund request the order is at 204 with OrderState 3, and the refund
                // of 500 is recorded with PayoutState 0.
                Assert.Equal("204\t3\t500.00\t0", Site.Sql("select o.OperateState, o.OrderState, r.RefundMoney, r.PayoutState from VtOrders o join VtRequestRefund r on r.OrdersCode = o.OrdersCode where o.OrdersCode = '" + codes[1] + "'"));
                // The third order is claimed on the Merchandiser desk at 201 before it is
                // cancelled there with cancel type 3.
                site.Get("/Merchandiser/GetOrder?code=" + codes[2] + "&state=201");
                cancel = "/B2CSubPage/CancelOrder?code=" + codes[2] + "&state=204&url=/Merchandiser/InitOrdersQuery";
                Assert.Contains(cancel, site.Get("/Merchandiser/ManageOrder?actionName=Merchandiser&code=" + codes[2]));
                site.Post(cancel, Site.Form("cancelType", "3", "reason", "不去了"));
                // Both cancelled orders wait in the SettlementEvent section, the refunded one at
                // 507 and the cleared one at 513.
                var waiting = Section(site.Get("/B2BResource/ResourceIndex"), "SettlementEvent");
                Assert.Contains("/B2BResource/OpenOrder?action=B2BResource&code=" + codes[1] + "&state=507", waiting);
                Assert.Contains("/B2BResource/OpenOrder?action=B2BResource&code=" + codes[2] + "&state=513", waiting);

                Assert.Contains("/B2BResource/ExamineOrder?code=" + codes[1] + "&state=509", site.Get("/B2BResource/OpenOrder?action=B2BResource&code=" + codes[1] + "&state=507"));
                // a rejected refund leaves the order's accounts as they are
                site.Get("/B2BResource/ExamineOrder?code=" + codes[1] + "&state=510");
                // The order is at 510 with PayoutState 2, and TotalAccounts stays at 1600.00.
                Assert.Equal("510\t1600.00\t2", Site.Sql("select o.OperateState, o.TotalAccounts, r.PayoutState from VtOrders o join VtRequestRefund r on r.OrdersCode = o.OrdersCode where o.OrdersCode = '" + codes[1] + "'"));
                // the approval is answered with the desk's own address, so refreshing the page does not approve again
                var examined = site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + "/B2BResource/ExamineOrder?code=" + codes[1] + "&state=509"));
                // HttpClient follows the redirect, so RequestMessage holds the final address.
                Assert.Equal("/B2BResource/ResourceIndex", examined.RequestMessage.RequestUri.AbsolutePath);
                Assert.Contains(codes[1], Section(examined.Content.ReadAsStringAsync().Result, "CompleteEvent"));
                // Approving sets 509, zeroes TotalAccounts and sets PayoutState 1. It also
                // releases the claim.
                Assert.Equal("509\t0.00\t1", Site.Sql("select o.OperateState, o.TotalAccounts, r.PayoutState from VtOrders o join VtRequestRefund r on r.OrdersCode = o.OrdersCode where o.OrdersCode = '" + codes[1] + "'"));
                Assert.Equal("", Held(codes[1]));
                // the 同业 sign desk then prints the refund bill and completes the cancellation
                var sign = site.Get("/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + codes[1] + "&state=206");
                Assert.Contains("/B2CSubPage/PrintRefundBill?code=" + codes[1], sign);
                var bill = site.Get("/B2CSubPage/RefundBill?code=" + codes[1]);
                Assert.Contains("<td>" + codes[1] + "</td>", bill);
                Assert.Contains("<td id=\"refund\">500.00</td>", bill);
                Assert.Contains("<td>客人取消</td><th>审核</th><td>审核通过</td>", bill);
                Assert.Contains(codes[1], Section(site.Get("/B2CSubPage/PrintRefundBill?code=" + codes[1]), "CompleteEvent"));
                // Printing the refund bill ends the cancellation at 100 with OrderState 3 and logs
                // 取消完成.
                Assert.Equal("100\t3", Site.Sql("select OperateState, OrderState from VtOrders where OrdersCode = '" + codes[1] + "'"));
                Assert.Equal("取消完成", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + codes[1] + "' order by Id desc limit 1"));

                Assert.Contains("/B2BResource/ClearBit?code=" + codes[2], site.Get("/B2BResource/OpenOrder?action=B2BResource&code=" + codes[2] + "&state=513"));
                // ClearBit sets 511 and releases the claim.
                Assert.Contains("<h1>同业资源操作</h1>", site.Get("/B2BResource/ClearBit?code=" + codes[2]));
                Assert.Equal("511", State(codes[2]));
                Assert.Equal("", Held(codes[2]));
            }
        }

        [Fact]
        public void B2BSignDeskSignsOffGroupAndDepartureAndShowsTheReceipt()
        {
            using (var site = Site.SignedIn())
            {
                var codes = Orders(site, false, 2);
                // Both orders are set to 407 by SQL so they show on the sign desk with a 401 link.
                Site.Sql("update VtOrders set OperateState = 407 where OrdersCode in ('" + codes[0] + "', '" + codes[1] + "')");
                var index = site.Get("/B2BSignOrder/SignOrderIndex");
                var open = "/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + codes[0] + "&state=401";
                Assert.Contains(open, Section(index, "ProcessingEvent"));
                Assert.Contains(codes[1], Section(index, "ProcessingEvent"));
                var manage = site.Get(open);
                Assert.Equal("401", State(codes[0]));
                Assert.Contains("/B2BSubPage/PrintZTGroup?code=" + codes[0], manage);
                Assert.Contains("value=\"确认收款\"", manage);
                // An unpaid order offers 确认收款 but no sign-off.
                Assert.DoesNotContain("/B2BSubPage/SignOK", manage);
                Assert.Contains("/B2BSignOrder/ManageOrder?action=B2BSignOrder&code=" + codes[0], Section(site.Get("/B2BSignOrder/SignOrderIndex"), "DisplsealEvent"));

                Assert.Contains("location.href = '/B2BSignOrder/SignOrderIndex'", site.Get("/B2BSubPage/SignOK?code=" + codes[0]));
                // SignOK moves the order to 403, releases the claim and shows it as complete.
                Assert.Equal("403", State(codes[0]));
                Assert.Equal("", Held(codes[0]));
                Assert.Contains(codes[0], Section(site.Get("/B2BSignOrder/SignOrderIndex"), "CompleteEvent"));

                // At 408 the order appears under OutGroupEvent with a 404 link, and signing off
                // from there gives 100.
                Site.Sql("update VtOrders set OperateState = 408 where OrdersCode = '" + codes[0] + "'");
                open = "/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + codes[0] + "&state=404";
                Assert.Contains(open, Section(site.Get("/B2BSignOrder/SignOrderIndex"), "OutGroupEvent"));
                Assert.Contains("/B2CSubPage/BalanceBilling?code=" + codes[0], site.Get(open));
                site.Get("/B2BSubPage/SignOK?code=" + codes[0]);
                Assert.Equal("100", State(codes[0]));

                var receipt = site.Get("/B2BSubPage/VerifyReceip?orderCode=" + codes[1] + "&teamNum=");
                Assert.Contains("<span id=\"TotalAccounts\">1600.00</span>", receipt);
                Assert.Contains("<option value=\"2\">银行转账</option>", receipt);
                // Paying the full 1600 on the receipt page answers with the dialog's completion
                // script.
                Assert.Contains("JqueryDialog.SubmitCompleted", site.Post("/B2BSubPage/SaveSum", Site.Form("code", codes[1], "payType", "1", "financeInOutMode", "2", "sum", "1600", "addSum", "")));

                var found = site.Post("/B2BSignOrder/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", codes[1], "PageIndex", "1"));
                Assert.Contains("共 1 条", found);
                Assert.Contains("/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + codes[1] + "&state=401", found);
            }
        }

        [Fact]
        public void SubPagesDownloadTheNoticesAndShowTheItineraryAndDeliveries()
        {
            using (var site = Site.SignedIn())
            {
                var code = Orders(site, false, 1)[0];
                // The team number and product code are read from the order so the team forms refer
                // to it.
                var team = Site.Sql("select TeamNum from VtOrders where OrdersCode = '" + code + "'");
                var form = Site.Form("OrdersModel.OrdersCode", code, "OrdersModel.TeamNum", team, "ProductCode", Site.Sql("select InformationCode from VtOrders where OrdersCode = '" + code + "'"), "LeaveDate", "2031-08-01", "Debt", "1600");
                site.Post("/TeamOperation/SaveCreateClustering", TeamOperationTests.Upload(form, "fileUpload", "notice.doc"));
                Assert.Contains("/B2BSubPage/PrintZTGroup?code=" + code, site.Get("/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + code + "&state=401"));
                // The download body is compared with the text that TeamOperationTests.Upload sends
                // for that file name.
                Assert.Equal("内容 notice.doc", site.Get("/B2BSubPage/PrintZTGroup?code=" + code));
                // Tour and bill files are uploaded together and then served by separate download
                // links.
                site.Post("/TeamOperation/SaveTours", TeamOperationTests.Upload(form, "fileUploadTours", "tour.doc", "fileUploadBill", "bill.docx"));
                var manage = site.Get("/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + code + "&state=404");
                Assert.Contains("/B2CSubPage/PrintOutGroup?code=" + code, manage);
                Assert.Equal("内容 tour.doc", site.Get("/B2CSubPage/PrintOutGroup?code=" + code));
                Assert.Equal("内容 bill.docx", site.Get("/B2CSubPage/BalanceBilling?code=" + code));

                // The voucher link is taken from the manage page, up to the next single quote.
                var voucher = site.Get(Regex.Match(manage, "/B2CSubPage/DownSingleTrip\\?[^']*").Value);
                Assert.Contains("<tr><th>订单号</th><td>" + code + "</td><th>团号</th><td>" + team + "</td></tr>", voucher);
                // The settlement price is shown as 1600.00, followed by the same amount written
                // out in Chinese capital numerals.
                Assert.Contains("<tr><th>结算价</th><td>1600.00（壹仟陆佰元整）</td>", voucher);

                // Posting saves one delivery address, and getting the same address lists it as a
                // row.
                site.Post("/B2CSubPage/DistributionList?code=" + code, Site.Form("Consignee", "王五", "Mobile", "13900000009", "Address", "杭州市西湖区1号"));
                Assert.Contains("<tr><td>王五</td><td>13900000009</td><td>杭州市西湖区1号</td></tr>", site.Get("/B2CSubPage/DistributionList?code=" + code));
            }
        }

        [Fact]
        public void ShopSignDeskShowsClaimsAndSignsOffShopOrders()
        {
            using (var site = Site.SignedIn())
            {
                var codes = Orders(site, true, 2);
                var b2b = Orders(site, false, 1)[0];
                // The 同业 order is also set to 407, so the test can show it never reaches the 门店
                // desk.
                Site.Sql("update VtOrders set OperateState = 407 where OrdersCode in ('" + codes[0] + "', '" + codes[1] + "', '" + b2b + "')");
                var index = site.Get("/ShopSign/SignOrderIndex");
                Assert.Contains("<h1>门店签单</h1>", index);
                var open = "/ShopSign/OpenOrder?action=ShopSign&code=" + codes[0] + "&state=601";
                Assert.Contains(open, Section(index, "ProcessingEvent"));
                Assert.DoesNotContain(b2b, index);
                Assert.Contains("<td id=\"OrdersCode\">" + codes[1] + "</td>", site.Get("/ShopSign/ShowOrder?code=" + codes[1]));

                var manage = site.Get(open);
                Assert.Contains("<h1>门店订单签单处理</h1>", manage);
                Assert.Contains("value=\"确认收款\"", manage);
                Assert.Equal("601", State(codes[0]));
                // Opening at 601 claims the order at 601 and offers abandoning at 602.
                Assert.Equal("601", Held(codes[0]));
                Assert.Contains("/ShopSign/AbandonOrder?action=ShopSign&code=" + codes[0] + "&state=602", Section(site.Get("/ShopSign/SignOrderIndex"), "DisplsealEvent"));

                // SignOK on a 门店 order moves it to 603 and returns to the 门店 desk.
                Assert.Contains("location.href = '/ShopSign/SignOrderIndex'", site.Get("/B2BSubPage/SignOK?code=" + codes[0]));
                Assert.Equal("603", State(codes[0]));
                Site.Sql("update VtOrders set OperateState = 408 where OrdersCode = '" + codes[0] + "'");
                site.Get("/ShopSign/OpenOrder?action=ShopSign&code=" + codes[0] + "&state=604");
                // Opening at 604 after the SQL jump to 408 claims the order at 604.
                Assert.Equal("604", Held(codes[0]));
                // held by another employee, the 同业资源 desk offers no continue or abandon
                Site.Sql("update VtOrdersGet set OrdersGetEmployee = uuid() where OrdersCode = '" + codes[0] + "' and OrdersGetState = 1");
                Assert.DoesNotContain("/B2BResource/ManageOrder?action=B2BResource&code=" + codes[0], site.Post("/B2BResource/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", codes[0], "PageIndex", "1")));
                // SignOK still finishes the order at 100 while another employee holds the claim.
                site.Get("/B2BSubPage/SignOK?code=" + codes[0]);
                Assert.Equal("100", State(codes[0]));

                var found = site.Post("/ShopSign/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", codes[1], "PageIndex", "1"));
                Assert.Contains("/ShopSign/OpenOrder?action=ShopSign&code=" + codes[1] + "&state=601", found);
                Assert.Contains("共 0 条", site.Post("/ShopSign/SearchB2BOrder", Site.Form("OrderModel.OrdersCode", b2b, "PageIndex", "1")));
            }
        }

        [Fact]
        public void SignDesksOfferSignOffOnFullyPaidOrdersOnly()
        {
            using (var site = Site.SignedIn())
            {
                // A member order is opened and confirmed on the B2C desk so it reaches its sign
                // desk.
                var product = OrderDesksTests.OnLineProduct(site, Site.Unique("签单付清"), "2031-07-06", "1");
                var member = OrderDesksTests.MemberOrder(site, product, "2031-07-06", Site.Unique("癸"));
                site.Get("/B2C/OpenOrder?code=" + member + "&state=102&IsNormalProcess=0");
                site.Get("/B2C/OkOrder?code=" + member);
                var b2b = Orders(site, false, 1)[0];
                var shop = Orders(site, true, 1)[0];
                Site.Sql("update VtOrders set OperateState = 407 where OrdersCode in ('" + b2b + "', '" + shop + "')");
                // Each index of these three arrays refers to the same order, desk and sign-off
                // button.
                var desks = new[] { "/B2CSignOrder/OpenOrder?code=" + member + "&state=301", "/B2BSignOrder/OpenOrder?action=B2BSignOrder&code=" + b2b + "&state=401", "/ShopSign/OpenOrder?action=ShopSign&code=" + shop + "&state=601" };
                var signOff = new[] { "value=\"处理完成\"", "value=\"处理完成\"", "value=\"确认处理\"" };
                var codes = new[] { member, b2b, shop };
                for (var i = 0; i < 3; i++)
                {
                    var unpaid = site.Get(desks[i]);
                    Assert.Contains("value=\"确认收款\"", unpaid);
                    // Until paid, each desk offers 确认收款 and hides its own sign-off button.
                    Assert.DoesNotContain(signOff[i], unpaid);
                    Assert.Contains("<form method=\"post\" action=\"/OrderManage/SaveSum\">", site.Get("/B2CSubPage/SignReceivables?code=" + codes[i]));
                    // The order's whole TotalAccounts is paid, which must set PayState to 2.
                    site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", Site.Sql("select TotalAccounts from VtOrders where OrdersCode = '" + codes[i] + "'"), "code", codes[i]));
                    Assert.Equal("2", Site.Sql("select PayState from VtOrders where OrdersCode = '" + codes[i] + "'"));
                    // The paid order is reopened through ManageOrder, which then shows the
                    // sign-off button and no refund-bill print.
                    var paid = site.Get(desks[i].Replace("OpenOrder", "ManageOrder"));
                    Assert.Contains(signOff[i], paid);
                    Assert.DoesNotContain("value=\"打印退款单\"", paid);
                }
            }
        }
    }
}
