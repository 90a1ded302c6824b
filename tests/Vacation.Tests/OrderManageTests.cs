/*
 * Drives the order desks of the web site end to end over HTTP. Each test signs in, creates a
 * customer, an on-line product and booked orders. It then works the order-management, follow-up,
 * resource-check, sign-off, shop, payment and listing pages, checking both the returned HTML and
 * database rows read through Site.Sql. Product, Customer and Order must run in that order: an
 * order needs the product code with its dated quota and the customer code whose phone opens the
 * call-center session. Claim and OrderDesksTests.Column read an order's state after each step, so
 * the next step's effect can be asserted. Names from Site.Unique keep runs apart in the shared
 * database.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 订单管理页、同业签单/资源复核/跟单台、门店签单台、同业付款页、客户与销售的订单，用预订下的同业与门店订单
    /// </summary>
    public class OrderManageTests
    {
        /// <summary>
        /// Sent as OrganModel.ParentId whenever Customer adds a customer.
        /// </summary>
        private const string Root = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Recorded as the creator of every customer Customer adds; the seller queries in
        /// CustomerAndSellerSeeTheirOrders filter on it as Distributors.CreateBy.
        /// </summary>
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";
        /// <summary>
        /// Two travellers separated by ';', each with comma-separated fields. The same string goes
        /// to the booking check and to the order post, and the order page is later expected to list
        /// each traveller by name.
        /// </summary>
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0";

        /// <summary>An on-line product with a B2B price of 800 on 2031-07-01 (as BookingTests makes it).</summary>
        internal static string Product(Site site, string name, string productType = "1")
        {
            // SaveProduct is posted as multipart form data. Each field name is wrapped in quotes
            // before it is added.
            var content = new MultipartFormDataContent();
            // Site.Form takes alternating key and value arguments and yields pairs with Key and
            // Value.
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", name,
                "Type", "2", "ProductType", productType, "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "无"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The product code is not returned directly. It is scraped from the saved page's span
            // with id "code" as "CP" followed by digits, and every later step of this helper keys
            // on it.
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", "2", "RewardMoney", "0"));
            // The channel code is generated by the site, so it is read back from HotChannels by
            // product code and channel type 2.
            var channel = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = 2");
            // Quota of 20 on the single day 2031-07-01, adult price 800 and child price 400. Order
            // books exactly that date, so both dates must stay equal or booking has no price to
            // use.
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channel, "StartDate", "2031-07-01", "EndDate", "2031-07-01",
                "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", "800", "QuotaModel.ChildSellPrice", "400", "QuotaModel.StorePrice", "0"));
            // One form serves both submitting for audit and setting on line. The steps run as
            // submit, audit, then on line.
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return code;
        }

        /// <summary>A customer (同业 or 门店) added by the administrator; returns its code.</summary>
        internal static string Customer(Site site, string controller, string action, string name)
        {
            // Unlike Product, these field names are added without surrounding quotes.
            var content = new MultipartFormDataContent();
            // The phone is "0571" plus a random seven-digit number. Order later finds the customer
            // by this phone.
            foreach (var field in Site.Form("OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.Nature", "2", "Distributor.IndustryNature", "2", "Distributor.ClientSource", "1", "Distributor.Phone", "0571" + new Random().Next(1000000, 9999999), "Distributor.CreateBy", AdminLoginId, "OrganModel.CreatedBy", AdminLoginId))
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            site.Post("/" + controller + "/" + action, content);
            // The code is found by name, so callers pass a Site.Unique name to keep the lookup to
            // one row.
            return Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
        }

        /// <summary>An order of 2 adults at 800 placed for the customer through booking (AddCustomerOrder or AddShopOrder).</summary>
        private static string Order(Site site, string product, string customer, string action)
        {
            // Opens the call-center page with the customer's phone before booking. The booking
            // pages that follow are requested in the same site session.
            site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + Site.Sql("select Phone from CrmDistributors where DistributorsCode = '" + customer + "'"));
            site.Get("/Booking/" + (action == "AddShopOrder" ? "S" : "I") + "BookingOrderCheck?line_id=" + product + "&out_date=2031-07-01&user_num=2&children_num=0&old_num=0&tourist_info=" + Uri.EscapeDataString("张三,13900000001")
                + "&visitor_info=" + Uri.EscapeDataString(Travellers) + "&PriceInfo=" + Uri.EscapeDataString("800|400|0|1600") + "&PayType=1&IsSum=1&totalInsurancePrice=0&DistributorCode=" + customer);
            // Repeats the check parameters as the posted order form. FightRoom -1 and
            // TotalInsurancePrice 0 are sent with them.
            var form = Site.Form("line_id", product, "out_date", "2031-07-01", "user_num", "2", "children_num", "0", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", Travellers, "PriceInfo", "800|400|0|1600", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0");
            // The action answers with the new order code in double quotes, which are trimmed off.
            var code = site.Post("/Booking/" + action, form).Trim('"');
            // Fails the calling test here if no VtOrders row was written for the returned code.
            Assert.NotEmpty(Site.Sql("select OrdersCode from VtOrders where OrdersCode = '" + code + "'"));
            return code;
        }

        [Fact]
        public void OrderManagePageKeepsRemarksInvoiceDeliveryAndShowsTravellersAndLog()
        {
            // Every test disposes its signed-in site when the using block ends.
            using (var site = Site.SignedIn())
            {
                var customer = Customer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
                var order = Order(site, Product(site, Site.Unique("同业线")), customer, "AddCustomerOrder");

                // role=2 is echoed back in the page's span with id "role".
                var page = site.Get("/OrderManage/InitManagePage?code=" + order + "&role=2");
                Assert.Contains("<span id=\"code\">" + order + "</span>", page);
                Assert.Contains("<span id=\"role\">2</span>", page);
                Assert.Contains("<td>张三</td>", page);
                // 1600.00 is the booked 2 adults × 800.
                Assert.Contains("<td id=\"total\">1600.00</td>", page);

                // SaveRemark answers with the remark table. The stored row is expected to hold the
                // remark and the operator's name, joined by a tab as Site.Sql returns multiple
                // columns.
                Assert.Contains("<td>请核对证件</td>", site.Post("/OrderManage/SaveRemark", Site.Form("code", order, "value", "请核对证件")));
                Assert.Equal("请核对证件\t系统管理员", Site.Sql("select OperateContent, OperateManName from VtInteriorRemark where OrdersCode = '" + order + "'"));

                // State "0" creates the invoice.
                site.Post("/OrderManage/SaveInvoice", Site.Form("State", "0", "InvoiceModel.OrdersCode", order, "InvoiceModel.InvoiceTitle", "某旅行社", "InvoiceModel.InvoiceContent", "旅游费", "InvoiceModel.InvoiceMoney", "1600"));
                var id = Site.Sql("select Id from VtInvoice where OrdersCode = '" + order + "'");
                // Posting with State and InvoiceModel.Id set to the existing id edits that row.
                // The count of 1 below shows it did not add a second invoice.
                var invoice = site.Post("/OrderManage/SaveInvoice", Site.Form("State", id, "InvoiceModel.Id", id, "InvoiceModel.OrdersCode", order, "InvoiceModel.InvoiceTitle", "某旅行社二部", "InvoiceModel.InvoiceContent", "旅游费", "InvoiceModel.InvoiceMoney", "1600"));
                Assert.Contains("value=\"某旅行社二部\"", invoice);
                Assert.Equal("1", Site.Sql("select count(*) from VtInvoice where OrdersCode = '" + order + "'"));
                // Deleting needs only the order code, and the count then drops to 0.
                site.Post("/OrderManage/DeleteInvoice", Site.Form("code", order));
                Assert.Equal("0", Site.Sql("select count(*) from VtInvoice where OrdersCode = '" + order + "'"));

                // State "0" creates the delivery, and the response is expected to hold the
                // consignee's name as a field value.
                Assert.Contains("value=\"李四\"", site.Post("/OrderManage/SevaDelivery", Site.Form("State", "0", "DeliveryModel.OrdersCode", order, "DeliveryModel.Consignee", "李四", "DeliveryModel.Mobile", "13900000002", "DeliveryModel.Address", "杭州")));
                var delivery = Site.Sql("select Id from VtDelivery where OrdersCode = '" + order + "'");
                // Unlike DeleteInvoice, deleting a delivery sends both its id and the order code.
                site.Post("/OrderManage/DeleteDelivery", Site.Form("DeliveryModel.Id", delivery, "DeliveryModel.OrdersCode", order));
                Assert.Equal("0", Site.Sql("select count(*) from VtDelivery where OrdersCode = '" + order + "'"));

                Assert.Contains("<td>李四</td>", site.Get("/OrderManage/TravellerPaging?OrderModel.OrdersCode=" + order + "&PagedSetting.PagedIndex=1"));
                Assert.Contains("附加产品", site.Get("/OrderManage/InitAddDetailOrder?code=" + order));

                // CallCheck answers "ok", moves OperateState to 203 and writes the follow-up log
                // line that Paging is checked for.
                Assert.Equal("ok", site.Post("/OrderManage/CallCheck", Site.Form("code", order)));
                Assert.Equal("203", OrderDesksTests.Column(order, "OperateState"));
                Assert.Contains("同业跟单已外呼确认。", site.Get("/OrderManage/Paging?OrderModel.OrdersCode=" + order + "&PagedSetting.PagedIndex=1"));
                // Answers with a relative path to the sign-bill desk and sets OperateState to 407.
                // The out-team call below then sets 408.
                Assert.Equal("../B2BSignBillQuery/InitPage", site.Post("/OrderManage/B2BSignBillTeamOpreat", Site.Form("orderCode", order)));
                Assert.Equal("407", OrderDesksTests.Column(order, "OperateState"));
                site.Post("/OrderManage/B2BSignBillTeamOutTeamOpreat", Site.Form("orderCode", order));
                Assert.Equal("408", OrderDesksTests.Column(order, "OperateState"));
            }
        }

        [Fact]
        public void ReceiptsRecordThePaymentAndThePaidTotal()
        {
            using (var site = Site.SignedIn())
            {
                var customer = Customer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
                var product = Product(site, Site.Unique("同业线"));
                var first = Order(site, product, customer, "AddCustomerOrder");
                var second = Order(site, product, customer, "AddCustomerOrder");

                // The receipt page shows the order total and pay type 2.
                var verify = site.Get("/OrderManage/VerifyReceip?orderCode=" + first);
                Assert.Contains("<span id=\"total\">1600.00</span>", verify);
                Assert.Contains("<span id=\"paytype\">2</span>", verify);
                Assert.Contains("银行转账", verify);

                // A first receipt of 600 with financeInOutMode 2 leaves TotalPaid at 600.00 with
                // PayState 3. It also writes one proceeds row whose code is "11" followed by eight
                // digits.
                site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "2", "sum", "600", "code", first));
                Assert.Equal("600.00\t3", OrderDesksTests.Column(first, "TotalPaid, PayState"));
                Assert.Matches("^11\\d{8}\t1\t600.00\t2\t2$", Site.Sql("select ProceedsRefundCode, ProceedsType, ReceiveRefundSum, Type, ProceedsChannel from VtProceedsRefund where OrdersCode = '" + first + "'"));
                Assert.Contains("同业签单已确认收取金额：600", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + first + "'"));
                // 600 + 1000 = 1600 reaches the order total, and PayState becomes 2.
                site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "1000", "code", first));
                Assert.Equal("1600.00\t2", OrderDesksTests.Column(first, "TotalPaid, PayState"));
                Assert.Contains("<span id=\"paid\">1600.00</span>", site.Get("/OrderManage/VerifyReceip?orderCode=" + first));

                // 团外补差价：whatever is entered, the order counts as paid in full
                Assert.Contains("团外补差价确认收款", site.Get("/OrderManage/OutTeamVerifyReceip?orderCode=" + second));
                // SaveBalanceSum records only 100, yet TotalPaid is set to the full 1600.00.
                site.Post("/OrderManage/SaveBalanceSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "100", "code", second));
                Assert.Equal("1600.00\t2", OrderDesksTests.Column(second, "TotalPaid, PayState"));
                Assert.Contains("同业签单已确认收取全额。", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + second + "'"));

                // a sum that is not a number is refused and changes nothing
                Assert.Throws<InvalidOperationException>(() => site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "abc", "code", second)));
                // The count of 1 is the balance receipt from above. The refused post added no row.
                Assert.Equal("1", Site.Sql("select count(*) from VtProceedsRefund where OrdersCode = '" + second + "'"));

                // a receipt that cannot be saved (no such order) is reported, not shown as saved
                Assert.Contains("保存失败", site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "100", "code", "DD00000000")));
                Assert.Contains("保存失败", site.Post("/OrderManage/SaveBalanceSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "100", "code", "DD00000000")));
            }
        }

        /// <summary>Follows a redirect-less GET and returns where the desk sent the browser.</summary>
        private static string Location(Site site, string path)
        {
            // The result is the path and query of the request the response carries. When the
            // client follows redirects, that is the final address the desk sent the browser to.
            var response = site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + path));
            return response.RequestMessage.RequestUri.PathAndQuery;
        }

        /// <summary>
        /// Returns the active claim (OrdersGetState = 1) as "RoleId OperatState", or an empty
        /// string once no active claim is left.
        /// </summary>
        private static string Claim(string code)
        {
            return Site.Sql("select concat(RoleId, ' ', OperatState) from VtOrdersGet where OrdersCode = '" + code + "' and OrdersGetState = 1");
        }

        [Fact]
        public void B2BOrderGoesFromFollowUpThroughResourceToSignOff()
        {
            using (var site = Site.SignedIn())
            {
                var customer = Customer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
                // This product is made with ProductType "2".
                var product = Product(site, Site.Unique("同业线"), "2");
                var order = Order(site, product, customer, "AddCustomerOrder");
                // The second order is pushed down the resource-lost branch.
                var lost = Order(site, product, customer, "AddCustomerOrder");

                // 同业跟单：新订单待处理，领用后交订单管理页（角色 3），外呼确认
                Assert.Contains(">" + order + "</a>", site.Get("/Merchandiser/InitOrdersQuery"));
                // Claiming from state 201 redirects to the order page with role 3 and leaves
                // OperateState at 201.
                Assert.Contains("/OrderManage/InitManagePage?code=" + order + "&role=3", Location(site, "/Merchandiser/GetOrder?code=" + order + "&state=201"));
                Assert.Equal("201", OrderDesksTests.Column(order, "OperateState"));
                Assert.Equal("5D0C2A3B-8E7F-4A61-9B2C-0F1E2D3C4B5A 201", Claim(order));
                var processing = site.Get("/Merchandiser/ProcessingOrders");
                Assert.Contains(">" + order + "</a>", processing);
                Assert.Contains("/Merchandiser/AbandonOrder?actionName=Merchandiser&code=" + order + "&state=202", processing);
                // TYSignOK sets OperateState 203 and OrderState 5 and ends the claim, so Claim is
                // then empty.
                site.Get("/Merchandiser/TYSignOK?code=" + order);
                Assert.Equal("203	5", OrderDesksTests.Column(order, "OperateState, OrderState"));
                Assert.Equal("", Claim(order));
                // Sets the second order straight to 203 in the database, so it reaches the
                // resource desk without its own follow-up.
                Site.Sql("update VtOrders set OperateState = 203 where OrdersCode = '" + lost + "'");

                // 资源复核：领用（角色 11），资源存在或不存在
                Assert.Contains(">" + order + "</a>", site.Get("/ResourceCheck/InitOrdersQuery"));
                // The resource desk's claim opens the order page with role 11 and records claim
                // state 501.
                Assert.Contains("role=11", Location(site, "/ResourceCheck/GetOrder?code=" + order));
                Assert.Equal("CCF6E586-55E5-4C45-924A-202A57969865 501", Claim(order));
                Assert.Contains("同业资源已领用。", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + order + "'"));
                // The confirm dialog returns to the resource list page given in Url. The manage
                // page is expected to link to exactly this address.
                var dialog = "/B2CSubPage/OKResourceDialog?code=" + order + "&Url=/ResourceCheck/InitOrdersQuery";
                var manage = site.Get("/ResourceCheck/ManageOrder?actionName=ResourceCheck&code=" + order);
                Assert.Contains(dialog, manage);
                Assert.Contains("id=\"ResourceLose\"", manage);
                Assert.Contains("JqueryDialog.BindOrder('" + order + "', '" + product + "', '2031-07-01')", manage);
                // Posting the empty dialog form confirms the resource, sets 503 and logs the
                // "exists" line as the order's newest record.
                Assert.Contains("window.parent.location.href = '/ResourceCheck/InitOrdersQuery'", site.Post(dialog, Site.Form()));
                Assert.Equal("503", OrderDesksTests.Column(order, "OperateState"));
                Assert.Equal("同业资源已确认资源存在。", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + order + "' order by Id desc limit 1"));
                // The second order is claimed first; ResourceLose then answers "ok" and sets 504.
                site.Get("/ResourceCheck/GetOrder?code=" + lost);
                Assert.Equal("ok", site.Get("/ResourceCheck/ResourceLose?code=" + lost));
                Assert.Equal("504", OrderDesksTests.Column(lost, "OperateState"));
                Assert.Contains(">" + lost + "</a>", site.Get("/ResourceCheck/ResourceOkOrders?pageIndex=1"));
                // A 504 order appears among resource-done orders, and making its group notice
                // answers "true" and logs a line.
                Assert.Equal("true", site.Get("/ResourceCheck/CreateTeamInform?code=" + lost));
                Assert.Contains("同业资源制作成团通知书。", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + lost + "'"));

                // 签单：资源确认存在的进已签未签单，领用为 401（角色 1），签单后 403；退回团外签单（408）后进团外待复签，复签领用 404（角色 2），签单完毕 100
                Assert.Contains(">" + order + "</a>", site.Get("/B2BSignBillQuery/InitPage"));
                // The lost order must not reach the sign desk's team list.
                Assert.DoesNotContain(">" + lost + "</a>", site.Get("/B2BSignBillQuery/TeamOrders"));
                // Claiming from 503 opens role 1 and records 401.
                Assert.Contains("role=1", Location(site, "/B2BSignBillQuery/GetOrder?code=" + order + "&state=503"));
                Assert.Equal("FE64ED99-9740-4D5E-A4A0-CBD1ABF1BE78 401", Claim(order));
                Assert.Contains(">" + order + "</a>", site.Get("/B2BSignBillQuery/PendingOrders"));
                manage = site.Get("/B2BSignBillQuery/ManageOrder?actionName=B2BSignBillQuery&code=" + order);
                Assert.Contains("<span id=\"code\">" + order + "</span>", manage);
                Assert.Contains("value=\"签单完成\"", manage);
                // The first SignOK moves the order to 403, which is not yet in the out-team list.
                site.Get("/B2BSignBillQuery/SignOK?code=" + order);
                Assert.Equal("403", OrderDesksTests.Column(order, "OperateState"));
                Assert.DoesNotContain(">" + order + "</a>", site.Get("/B2BSignBillQuery/OutTeamOrders"));
                // The same out-team call used on the order page sets 408, which places the order
                // in the out-team list.
                site.Post("/OrderManage/B2BSignBillTeamOutTeamOpreat", Site.Form("orderCode", order));
                Assert.Contains(">" + order + "</a>", site.Get("/B2BSignBillQuery/OutTeamOrders"));
                // Claiming from 408 opens role 2 and sets 404. The second SignOK then sets 100.
                Assert.Contains("role=2", Location(site, "/B2BSignBillQuery/GetOrder?code=" + order + "&state=408"));
                Assert.Equal("404", OrderDesksTests.Column(order, "OperateState"));
                site.Get("/B2BSignBillQuery/SignOK?code=" + order);
                Assert.Equal("100", OrderDesksTests.Column(order, "OperateState"));
                Assert.Contains(">" + order + "</a>", site.Get("/B2BSignBillQuery/ProcessOkOrders"));
                // The query result is expected to report one match. Its paging form carries the
                // order code as a hidden field so later pages keep the filter.
                var found = site.Post("/B2BSignBillQuery/QueryOrders", Site.Form("OrderModel.OrdersCode", order, "PagedSetting.PagedIndex", "1"));
                Assert.Contains("共 1 条", found);
                Assert.Matches("<form method=\"post\" action=\"/B2BSignBillQuery/QueryOrderPaging\"><p>\\n<input type=\"hidden\" name=\"OrderModel.OrdersCode\" value=\"" + order + "\" />[\\s\\S]*<button type=\"submit\" name=\"PagedSetting.PagedIndex\" value=\"1\">1</button>", found);
            }
        }

        [Fact]
        public void ShopOrderIsClaimedOnTheShopSignDeskAndPaymentPageRuns()
        {
            using (var site = Site.SignedIn())
            {
                // Shop customers are added through ShopManage/AddShop, and AddShopOrder gives the
                // order OrderType 4.
                var customer = Customer(site, "ShopManage", "AddShop", Site.Unique("门店"));
                var order = Order(site, Product(site, Site.Unique("同业线")), customer, "AddShopOrder");
                Assert.Equal("4", OrderDesksTests.Column(order, "OrderType"));

                // a new order is not yet the sign desk's: confirmed by phone and its resource confirmed (503), it is
                Assert.DoesNotContain(">" + order + "</a>", site.Get("/ShopOrderSignQuery/InitPage"));
                // The shop order goes through call check, resource claim and ResourceOk before the
                // shop sign desk lists it.
                Assert.Equal("ok", site.Post("/OrderManage/CallCheck", Site.Form("code", order)));
                site.Get("/ResourceCheck/GetOrder?code=" + order);
                Assert.Equal("ok", site.Get("/ResourceCheck/ResourceOk?code=" + order));
                Assert.Contains(">" + order + "</a>", site.Get("/ShopOrderSignQuery/InitPage"));
                // Claiming from 503 on the shop desk opens role 1 and records claim state 601.
                Assert.Contains("role=1", Location(site, "/ShopOrderSignQuery/GetOrder?code=" + order + "&state=503"));
                Assert.Equal("FE64ED99-9740-4D5E-A4A0-CBD1ABF1BE78 601", Claim(order));
                Assert.Contains(">" + order + "</a>", site.Get("/ShopOrderSignQuery/PendingOrders"));
                Assert.Contains("共 1 条", site.Post("/ShopOrderSignQuery/QueryOrders", Site.Form("OrderModel.OrdersCode", order)));
                // Appending "X" to the code matches no order.
                Assert.Contains("共 0 条", site.Post("/ShopOrderSignQuery/QueryOrders", Site.Form("OrderModel.OrdersCode", order + "X")));

                // The payment page is expected to answer with an empty body for this order.
                Assert.Equal("", site.Get("/B2BOrderPay/InitPayPage?orderCode=" + order));
            }
        }

        [Fact]
        public void CustomerAndSellerSeeTheirOrders()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("同业");
                var customer = Customer(site, "Distributors", "AddDistributors", name);
                var product = Product(site, Site.Unique("同业线"));
                var first = Order(site, product, customer, "AddCustomerOrder");
                var second = Order(site, product, customer, "AddCustomerOrder");

                // Lists the customer's orders by code. Both booked orders appear with a count of
                // 2.
                var page = site.Get("/DistributorsOrders/OrdersListPage?distributorsCode=" + customer);
                Assert.Contains("客户订单：" + name, page);
                Assert.Contains("<td>" + first + "</td>", page);
                Assert.Contains("<td>" + second + "</td>", page);
                Assert.Contains("共 2 条", page);
                // Filtering by the second order's code returns it and not the first.
                var one = site.Post("/DistributorsOrders/QueryOrders", Site.Form("Distributors.DistributorsCode", customer, "OrdersCode", second, "OrderState", "0", "PayState", "0"));
                Assert.Contains("<td>" + second + "</td>", one);
                Assert.DoesNotContain("<td>" + first + "</td>", one);
                // With PayState 2 nothing matches, since neither order has been paid.
                Assert.Contains("共 0 条", site.Post("/DistributorsOrders/QueryOrders", Site.Form("Distributors.DistributorsCode", customer, "OrderState", "0", "PayState", "2")));
                Assert.Contains("共 2 条", site.Post("/DistributorsOrders/OrdersListPaging", Site.Form("Distributors.DistributorsCode", customer, "PagedSetting.PagedIndex", "1")));

                // the administrator added the customer, so its orders are the administrator's as a seller
                Assert.Contains("<td>" + first + "</td>", site.Get("/SellersOrders/SeeOrders"));
                Assert.Contains("销售订单查询：系统管理员", site.Get("/SellersOrders/QueryMyOrders"));
                // Filtering by the admin's id as creator and by code returns only the first order.
                var mine = site.Post("/SellersOrders/QueryOrders", Site.Form("Distributors.CreateBy", AdminLoginId, "OrdersCode", first));
                Assert.Contains("<td>" + first + "</td>", mine);
                Assert.DoesNotContain("<td>" + second + "</td>", mine);
                // The paging query is sent with Distributors.CreateBy set to Guid.Empty, and the
                // test expects it to still return the order matched by code.
                Assert.Contains("<td>" + second + "</td>", site.Post("/SellersOrders/QueryPaging", Site.Form("Distributors.CreateBy", Guid.Empty.ToString(), "OrdersCode", second, "PagedSetting.PagedIndex", "1")));
            }
        }
    }
}
