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
        private const string Root = "00000000-0000-0000-0000-000000000000";
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";
        private const string Travellers = "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0";

        /// <summary>An on-line product with a B2B price of 800 on 2031-07-01 (as BookingTests makes it).</summary>
        private static string Product(Site site)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", Site.Unique("同业线"),
                "Type", "2", "ProductType", "1", "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "无"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", "2", "RewardMoney", "0"));
            var channel = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = 2");
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channel, "StartDate", "2031-07-01", "EndDate", "2031-07-01",
                "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", "800", "QuotaModel.ChildSellPrice", "400", "QuotaModel.StorePrice", "0"));
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return code;
        }

        /// <summary>A customer (同业 or 门店) added by the administrator; returns its code.</summary>
        private static string Customer(Site site, string controller, string action, string name)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.Nature", "2", "Distributor.IndustryNature", "2", "Distributor.ClientSource", "1", "Distributor.Phone", "0571" + new Random().Next(1000000, 9999999), "Distributor.CreateBy", AdminLoginId, "OrganModel.CreatedBy", AdminLoginId))
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            site.Post("/" + controller + "/" + action, content);
            return Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
        }

        /// <summary>An order of 2 adults at 800 placed for the customer through booking (AddCustomerOrder or AddShopOrder).</summary>
        private static string Order(Site site, string product, string customer, string action)
        {
            site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + Site.Sql("select Phone from CrmDistributors where DistributorsCode = '" + customer + "'"));
            site.Get("/Booking/" + (action == "AddShopOrder" ? "S" : "I") + "BookingOrderCheck?line_id=" + product + "&out_date=2031-07-01&user_num=2&children_num=0&old_num=0&tourist_info=" + Uri.EscapeDataString("张三,13900000001")
                + "&visitor_info=" + Uri.EscapeDataString(Travellers) + "&PriceInfo=" + Uri.EscapeDataString("800|400|0|1600") + "&PayType=1&IsSum=1&totalInsurancePrice=0&DistributorCode=" + customer);
            var form = Site.Form("line_id", product, "out_date", "2031-07-01", "user_num", "2", "children_num", "0", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", Travellers, "PriceInfo", "800|400|0|1600", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0");
            var code = site.Post("/Booking/" + action, form).Trim('"');
            Assert.NotEmpty(Site.Sql("select OrdersCode from VtOrders where OrdersCode = '" + code + "'"));
            return code;
        }

        private static string Col(string column, string code)
        {
            return Site.Sql("select " + column + " from VtOrders where OrdersCode = '" + code + "'");
        }

        [Fact]
        public void OrderManagePageKeepsRemarksInvoiceDeliveryAndShowsTravellersAndLog()
        {
            using (var site = Site.SignedIn())
            {
                var customer = Customer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
                var order = Order(site, Product(site), customer, "AddCustomerOrder");

                var page = site.Get("/OrderManage/InitManagePage?code=" + order + "&role=2");
                Assert.Contains("<span id=\"code\">" + order + "</span>", page);
                Assert.Contains("<span id=\"role\">2</span>", page);
                Assert.Contains("<td>张三</td>", page);
                Assert.Contains("<td id=\"total\">1600.00</td>", page);

                Assert.Contains("<td>请核对证件</td>", site.Post("/OrderManage/SaveRemark", Site.Form("code", order, "value", "请核对证件")));
                Assert.Equal("请核对证件\t系统管理员", Site.Sql("select OperateContent, OperateManName from VtInteriorRemark where OrdersCode = '" + order + "'"));

                site.Post("/OrderManage/SaveInvoice", Site.Form("State", "0", "InvoiceModel.OrdersCode", order, "InvoiceModel.InvoiceTitle", "某旅行社", "InvoiceModel.InvoiceContent", "旅游费", "InvoiceModel.InvoiceMoney", "1600"));
                var id = Site.Sql("select Id from VtInvoice where OrdersCode = '" + order + "'");
                var invoice = site.Post("/OrderManage/SaveInvoice", Site.Form("State", id, "InvoiceModel.Id", id, "InvoiceModel.OrdersCode", order, "InvoiceModel.InvoiceTitle", "某旅行社二部", "InvoiceModel.InvoiceContent", "旅游费", "InvoiceModel.InvoiceMoney", "1600"));
                Assert.Contains("value=\"某旅行社二部\"", invoice);
                Assert.Equal("1", Site.Sql("select count(*) from VtInvoice where OrdersCode = '" + order + "'"));
                site.Post("/OrderManage/DeleteInvoice", Site.Form("code", order));
                Assert.Equal("0", Site.Sql("select count(*) from VtInvoice where OrdersCode = '" + order + "'"));

                Assert.Contains("value=\"李四\"", site.Post("/OrderManage/SevaDelivery", Site.Form("State", "0", "DeliveryModel.OrdersCode", order, "DeliveryModel.Consignee", "李四", "DeliveryModel.Mobile", "13900000002", "DeliveryModel.Address", "杭州")));
                var delivery = Site.Sql("select Id from VtDelivery where OrdersCode = '" + order + "'");
                site.Post("/OrderManage/DeleteDelivery", Site.Form("DeliveryModel.Id", delivery, "DeliveryModel.OrdersCode", order));
                Assert.Equal("0", Site.Sql("select count(*) from VtDelivery where OrdersCode = '" + order + "'"));

                Assert.Contains("<td>李四</td>", site.Get("/OrderManage/TravellerPaging?OrderModel.OrdersCode=" + order + "&PagedSetting.PagedIndex=1"));
                Assert.Contains("附加产品", site.Get("/OrderManage/InitAddDetailOrder?code=" + order));

                Assert.Equal("ok", site.Post("/OrderManage/CallCheck", Site.Form("code", order)));
                Assert.Equal("203", Col("OperateState", order));
                Assert.Contains("同业跟单已外呼确认。", site.Get("/OrderManage/Paging?OrderModel.OrdersCode=" + order + "&PagedSetting.PagedIndex=1"));
                Assert.Equal("../B2BSignBillQuery/InitPage", site.Post("/OrderManage/B2BSignBillTeamOpreat", Site.Form("orderCode", order)));
                Assert.Equal("407", Col("OperateState", order));
                site.Post("/OrderManage/B2BSignBillTeamOutTeamOpreat", Site.Form("orderCode", order));
                Assert.Equal("408", Col("OperateState", order));
            }
        }

        [Fact]
        public void ReceiptsRecordThePaymentAndThePaidTotal()
        {
            using (var site = Site.SignedIn())
            {
                var customer = Customer(site, "Distributors", "AddDistributors", Site.Unique("同业"));
                var product = Product(site);
                var first = Order(site, product, customer, "AddCustomerOrder");
                var second = Order(site, product, customer, "AddCustomerOrder");

                var verify = site.Get("/OrderManage/VerifyReceip?orderCode=" + first);
                Assert.Contains("<span id=\"total\">1600.00</span>", verify);
                Assert.Contains("<span id=\"paytype\">2</span>", verify);
                Assert.Contains("银行转账", verify);

                site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "2", "sum", "600", "code", first));
                Assert.Equal("600.00\t2", Col("TotalPaid, PayState", first));
                Assert.Matches("^11\\d{14}\t1\t600.00\t2\t2$", Site.Sql("select ProceedsRefundCode, ProceedsType, ReceiveRefundSum, Type, ProceedsChannel from VtProceedsRefund where OrdersCode = '" + first + "'"));
                Assert.Contains("同业签单已确认收取金额：600", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + first + "'"));
                site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "1000", "code", first));
                Assert.Equal("1600.00\t3", Col("TotalPaid, PayState", first));
                Assert.Contains("<span id=\"paid\">1600.00</span>", site.Get("/OrderManage/VerifyReceip?orderCode=" + first));

                // 团外补差价：whatever is entered, the order counts as paid in full
                Assert.Contains("团外补差价确认收款", site.Get("/OrderManage/OutTeamVerifyReceip?orderCode=" + second));
                site.Post("/OrderManage/SaveBalanceSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "100", "code", second));
                Assert.Equal("1600.00\t3", Col("TotalPaid, PayState", second));
                Assert.Contains("同业签单已确认收取全额。", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + second + "'"));

                // a sum that is not a number is refused and changes nothing
                Assert.Throws<InvalidOperationException>(() => site.Post("/OrderManage/SaveSum", Site.Form("payType", "2", "financeInOutMode", "1", "sum", "abc", "code", second)));
                Assert.Equal("1", Site.Sql("select count(*) from VtProceedsRefund where OrdersCode = '" + second + "'"));
            }
        }
    }
}
