/*
 * Runs the supplier settlement screens end to end against a signed-in site. Each test first builds
 * its own data. It inserts a supplier and a resource through SQL, puts a product on line with a
 * one-day quota carrying that resource, and books a member order. It then drives the settlement
 * pages and checks the stored rows with Site.Sql. Tests need an order's cost check row
 * (VtResourceCheck) before any payable, receivable or cost request can be made against it. Check
 * looks that row up by order and resource, and most tests reuse it.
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
    /// 供应商结算：待结算订单与查询、结算审核（库存资源的固定成本）、应付与应收、固定成本修改、非固定成本、请款与请款单打印
    /// </summary>
    public class SupplierSettlementTests
    {
        /// <summary>A product on line whose B2C quota (10 at 1000, child 500) on the date carries the resource; returns its code.</summary>
        internal static string ResourceProduct(Site site, string name, string date, string resource)
        {
            // The product form is sent as multipart fields, each name wrapped in quotes for its
            // Content-Disposition.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", name,
                "Type", "2", "ProductType", "1", "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "无"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // The product code is read from the saved page's code element, and every later step
            // keys on it. If the page has no CP code, this yields an empty string.
            var product = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            // A channel of type 1 is created for the product. The quota below needs that channel's
            // code, which is then read back from HotChannels.
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", product, "ChannelsType", "1", "RewardMoney", "0"));
            var channel = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + product + "' and ChannelsType = 1");
            // The quota covers a single day, so StartDate equals EndDate. It has 10 places at 1000
            // per adult and 500 per child, and SelResources ties the given resource to it.
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", product, "QuotaModel.ChannelsCode", channel, "StartDate", date, "EndDate", date, "QuotaModel.BasicQuota", "10",
                "QuotaModel.AdultSellPrice", "1000", "QuotaModel.ChildSellPrice", "500", "QuotaModel.StorePrice", "0", "SelResources", resource));
            // The same form serves the audit submission and the on-line step. Submit, audit and
            // on-line run in this order so the product is bookable when this method returns.
            var act = Site.Form("InformationCode", product, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + product);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return product;
        }

        /// <summary>
        /// A supplier and a fixed resource of it (底价 成人 300 儿童 200), a product on line whose B2C quota on the date
        /// carries that resource, and a member order of 2 adults and 1 child placed through booking; returns the order code.
        /// </summary>
        private static string SettledOrder(Site site, string name, string date, out string resource)
        {
            // Supplier and resource codes come from the caller's name, so each test's rows are its
            // own. Tests later rebuild "GYS" + name for request forms.
            var supplier = "GYS" + name;
            Site.Sql("insert into CrmSupplier (SupplierCode, SupplierName, CreateDate) values ('" + supplier + "', '供应商" + name + "', now())");
            resource = "ZY" + name;
            // The resource is inserted as fixed (IsFixed 1) with a base price of 300 per adult and
            // 200 per child. These prices give the 800.00 cost the tests expect.
            Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, CurrencyType, ReservePrice, ChildrenPrice) values ('" + resource + "', '酒店" + name + "', '" + supplier + "', 1, 1, 1, 300, 200)");

            var product = ResourceProduct(site, name, date, resource);

            // A random 8-digit suffix gives a fresh mobile, so member registration does not
            // collide with an earlier run.
            var mobile = "139" + new Random().Next(10000000, 99999999);
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", "张三", "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            // The call screen is opened for the new member's mobile before the booking is posted.
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            // The order has 2 adults and 1 child. PriceInfo totals 2 × 1000 + 1 × 500 = 2500,
            // matching the quota's sell prices. The reply is a quoted string, so the quotes are
            // trimmed before use.
            var code = site.Post("/Booking/AddMemberOrder", Site.Form("line_id", product, "out_date", date, "user_num", "2", "children_num", "1", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", "张三,1,1,310101199001011234,13900000001,1,1;李四,2,1,310101199101011234,13900000002,1,0;王小五,1,1,310101201501011234,,2,0",
                "PriceInfo", "1000|500|0|2500", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>
        /// Returns the check code of one resource within an order. It is used after SettlementCheck
        /// and for extra costs added later.
        /// </summary>
        internal static string Check(string order, string resource)
        {
            return Site.Sql("select ResourceCheckCode from VtResourceCheck where OrdersCode = '" + order + "' and ResourcesCode = '" + resource + "'");
        }

        [Fact]
        public void OrdersToSettleAreListedAndQueried()
        {
            // The site is disposed at the end of the using block. Each test signs in afresh.
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("结算");
                string resource;
                var order = SettledOrder(site, name, "2031-07-01", out resource);
                Assert.Contains("/Supplier/SettlementOrder", site.Get("/Home/Default"));
                Assert.Contains("action=\"/Supplier/QuerySettlement\"", site.Get("/Supplier/SettlementOrder"));

                // The query filters on the product name, which is the unique name passed to
                // ResourceProduct. A name with 无 appended must therefore match nothing.
                var found = site.Post("/Supplier/QuerySettlement", Site.Form("OrderModel.ProduceName", name, "PagedIndex", "1", "PagedSize", "10"));
                Assert.Contains("<td>" + order + "</td>", found);
                Assert.Contains("/Supplier/SettlementCheck?code=" + order, found);
                Assert.Contains("没有待结算的订单", site.Post("/Supplier/QuerySettlement", Site.Form("OrderModel.ProduceName", name + "无", "PagedIndex", "1", "PagedSize", "10")));
            }
        }

        [Fact]
        public void SettlementCheckCostsTheQuotaResourcesOnce()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("审核");
                string resource;
                var order = SettledOrder(site, name, "2031-07-02", out resource);
                // The check row already exists right after booking, before the settlement page is
                // opened. Its payable is 2 × 300 + 1 × 200 = 800.00.
                Assert.Equal("800.00", Site.Sql("select TotalPayable from VtResourceCheck where OrdersCode = '" + order + "'"));
                var page = site.Get("/Supplier/SettlementCheck?code=" + order);
                Assert.Contains("结算审核 " + order, page);
                Assert.Contains("<td>酒店" + name + "</td>", page);
                Assert.Contains("<td>800.00</td>", page);
                // Opening the page a second time must not add a row. The count of 1 below shows
                // the quota's resources are costed only once.
                site.Get("/Supplier/SettlementCheck?code=" + order);
                // Site.Sql returns columns joined by tabs. The expected IsGetMoney of 0 means
                // nothing has been requested yet.
                Assert.Equal("1\t供应商" + name + "\t800.00\t800.00\t0", Site.Sql("select count(*), max(SupplierName), max(TotalPayable), max(TotalPrice), max(IsGetMoney) from VtResourceCheck where OrdersCode = '" + order + "'"));
                // Check codes are asserted to be 17 followed by eight digits.
                Assert.Matches("^17\\d{8}$", Check(order, resource));
            }
        }

        [Fact]
        public void PayableRequestIsStoredForFinanceAndPrinted()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("应付");
                string resource;
                var order = SettledOrder(site, name, "2031-07-03", out resource);
                // Opening the settlement page first is what leaves a check row for Check to
                // return.
                site.Get("/Supplier/SettlementCheck?code=" + order);
                var check = Check(order, resource);

                var detail = site.Get("/Supplier/SettlementRequest?resouceCode=" + check + "&code=" + order);
                Assert.Contains("action=\"/Supplier/ResourceBalance\"", detail);
                Assert.Contains("<option value=\"2\">转账</option>", detail);
                // A successful payable request answers with a script redirect, so only
                // location.href is asserted.
                Assert.Contains("location.href", site.Post("/Supplier/ResourceBalance", Site.Form("OrderModel.OrdersCode", order, "OrderModel.ResourceCheckCode", check, "OrderModel.ResourcesCode", resource,
                    "OrderModel.SupplierCode", "GYS" + name, "OrderModel.SupplierName", "供应商" + name, "OrderModel.Exchange_rate", "1", "FinanceInOutMode", "2", "Money", "800")));
                // The request is stored as one VtResourceBalance row whose draw code is 18 plus
                // eight digits.
                var draw = Site.Sql("select ResourceDrawCode from VtResourceBalance where OrdersCode = '" + order + "'");
                Assert.Matches("^18\\d{8}$", draw);
                // The row keeps the supplier, the transfer mode (BalanceType 2) and the full
                // 800.00. Its DrawState is 0, and it points back to the check.
                Assert.Equal("1\t1\tGYS" + name + "\t2\t800.00\t0\t" + check, Site.Sql("select FinancingType, FundType, SupplierCode, BalanceType, DrawMoney, DrawState, ResourceCheckCode from VtResourceBalance where ResourceDrawCode = '" + draw + "'"));
                Assert.Equal(check, Site.Sql("select ResourceCheckCode from VtResourceBalanceDetail where ResourceDrawCode = '" + draw + "'"));
                // After the request, the check's IsGetMoney changes from 0 to 2.
                Assert.Equal("2", Site.Sql("select IsGetMoney from VtResourceCheck where ResourceCheckCode = '" + check + "'"));

                var print = site.Get("/Supplier/PrintPaymentRequest?code=" + order + "&ID=" + draw);
                Assert.Contains("<td>" + draw + "</td>", print);
                Assert.Contains("<td>酒店" + name + "</td>", print);
                Assert.Contains("<td>转账</td>", print);
                Assert.Contains("人民币", print);
                // A draw code with no stored request yields the 请先发起供应商结算 message instead of a
                // printout.
                Assert.Contains("请先发起供应商结算", site.Get("/Supplier/PrintPaymentRequest?code=" + order + "&ID=18000000000"));
            }
        }

        [Fact]
        public void ReceivableAddsACheckAndACollectionOnlyWhenCollectedForOthers()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("应收");
                string resource;
                var order = SettledOrder(site, name, "2031-07-04", out resource);
                site.Get("/Supplier/SettlementCheck?code=" + order);
                var check = Check(order, resource);
                Assert.Contains("action=\"/Supplier/OutResourceBalance\"", site.Get("/Supplier/OutSettlementRequest?resouceCode=" + check + "&code=" + order));
                // The helper builds the receivable form and varies only SettledType and Money. All
                // other fields point at the same order, check and supplier.
                Func<string, string, IDictionary<string, string>> form = (settled, money) => Site.Form("OrderModel.OrdersCode", order, "OrderModel.ResourceCheckCode", check, "OrderModel.ResourcesCode", resource,
                    "OrderModel.SupplierCode", "GYS" + name, "OrderModel.SupplierName", "供应商" + name, "OrderModel.Exchange_rate", "1", "OrderModel.SettledType", settled, "FinanceInOutMode", "1", "Money", money);

                // SettledType 1 with 100 adds a second check row for the order but no balance row.
                // The tab-separated "2\t0" asserts exactly that.
                site.Post("/Supplier/OutResourceBalance", form("1", "100"));
                Assert.Equal("2\t0", Site.Sql("select count(*), (select count(*) from VtResourceBalance where OrdersCode = '" + order + "') from VtResourceCheck where OrdersCode = '" + order + "'"));
                // SettledType 4 with 150 adds a third check. The payables, sorted, become 100.00,
                // 150.00 and 800.00.
                site.Post("/Supplier/OutResourceBalance", form("4", "150"));
                Assert.Equal("100.00,150.00,800.00", Site.Sql("select group_concat(TotalPayable order by TotalPayable) from VtResourceCheck where OrdersCode = '" + order + "'"));
                // Only the SettledType 4 post created a balance row. It is FinancingType 2 for
                // 150.00 and still refers to the original check.
                Assert.Equal("2\t150.00\t" + check, Site.Sql("select FinancingType, DrawMoney, ResourceCheckCode from VtResourceBalance where OrdersCode = '" + order + "'"));
            }
        }

        [Fact]
        public void CostsAreMaintainedAndRequestedAgainstWhatIsLeft()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("成本");
                string resource;
                var order = SettledOrder(site, name, "2031-07-05", out resource);
                // The settlement page is opened so the check row exists before its costs are
                // modified.
                site.Get("/Supplier/SettlementCheck?code=" + order);
                var check = Check(order, resource);

                Assert.Contains("name=\"VtResourceCheckModel.TotalPrice\"", site.Get("/Supplier/ModifyResourceFixBatch?resourceCode=" + resource + "&orderCode=" + order));
                // The batch update replies with the literal "dd". It stores 780 as TotalPrice and
                // 30 as TotalPocket.
                Assert.Equal("dd", site.Post("/Supplier/UpdateResourceFixBatch", Site.Form("VtResourceCheckModel.ResourceCheckCode", check, "VtResourceCheckModel.TotalPrice", "780", "VtResourceCheckModel.TotalPocket", "30")));
                Assert.Equal("780.00\t30.00", Site.Sql("select TotalPrice, TotalPocket from VtResourceCheck where ResourceCheckCode = '" + check + "'"));
                // The single update replies with "ddd" and sets the values to 760 and 10. The
                // request page below is given these same values.
                Assert.Equal("ddd", site.Post("/Supplier/UpdateResourceFix", Site.Form("VtResourceCheckModel.ResourceCheckCode", check, "VtResourceCheckModel.TotalPrice", "760", "VtResourceCheckModel.TotalPocket", "10")));

                var ask = site.Get("/Supplier/ModifyResourceBalanceSupply?resourceCode=" + resource + "&totalPrice=760&totalPocket=10&resourceCheckCode=" + check + "&Isfix=1");
                // The amount offered for the request is TotalPrice minus TotalPocket: 760 − 10 =
                // 750.
                Assert.Contains("name=\"ResourceBalance.DrawMoney\" value=\"750", ask);
                // A fixed-cost transfer request for 500 is posted. Its reply is the request list
                // with the new total.
                var list = site.Post("/Supplier/AddResourceBalanceIsfix", Site.Form("ResourceBalance.ResourceCode", resource, "ResourceBalance.ResourceCheckCode", check, "ResourceBalance.ExchangeRate", "1",
                    "ResourceBalance.isFix", "1", "ResourceBalance.BalanceType", "2", "ResourceBalance.DrawMoney", "500"));
                Assert.Contains("请款合计：500", list);
                // The stored request is flagged isTicket 1 and FinancingType 1 for 500.00, and it
                // is not yet drawn (DrawState 0).
                Assert.Equal("1\t500.00\t1\t0", Site.Sql("select isTicket, DrawMoney, FinancingType, DrawState from VtResourceBalance where ResourceCheckCode = '" + check + "'"));
                // a collection (代收转付) is not a request
                site.Post("/Supplier/OutResourceBalance", Site.Form("OrderModel.OrdersCode", order, "OrderModel.ResourceCheckCode", check, "OrderModel.ResourcesCode", resource, "OrderModel.SupplierCode", "GYS" + name,
                    "OrderModel.SupplierName", "供应商" + name, "OrderModel.Exchange_rate", "1", "OrderModel.SettledType", "4", "FinanceInOutMode", "1", "Money", "150"));
                // What is left to request is 750 − 500 = 250. The 150 collection posted just
                // before does not reduce it.
                Assert.Contains("name=\"ResourceBalance.DrawMoney\" value=\"250", site.Get("/Supplier/ModifyResourceBalanceSupply?resourceCode=" + resource + "&totalPrice=760&totalPocket=10&resourceCheckCode=" + check + "&Isfix=1"));
            }
        }

        [Fact]
        public void ExtraCostsAreAddedListedAndDeletedUnlessRequested()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("非固定");
                string resource;
                var order = SettledOrder(site, name, "2031-07-06", out resource);
                // The extra resource has its own code under the same supplier, and the order's
                // quota does not carry it.
                var extra = "ZYX" + name;
                // The extra resource is inserted as a non-fixed (IsFixed 2) type-3 resource priced
                // at 60.
                Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, ReservePrice) values ('" + extra + "', '门票" + name + "', 'GYS" + name + "', 3, 2, 60)");

                // Resources of type 3 are offered by name for the order.
                Assert.Contains("<option value=\"" + extra + "\">门票" + name + "</option>", site.Get("/Supplier/SearchResourceName?type=3&orderCode=" + order));
                // Looking the resource up by code fills in its 60.00 price. An empty code returns
                // the option list instead.
                Assert.Contains("value=\"60.00\"", site.Get("/Supplier/SearchResourceBycode?code=" + extra + "&type=3&orderCode=" + order));
                Assert.Contains("<option value=\"" + extra + "\">", site.Get("/Supplier/SearchResourceBycode?code=&type=3&orderCode=" + order));
                // Adding the extra cost for 2 adults at a payable of 120 returns the order's cost
                // list, which must now show it.
                var list = site.Post("/Supplier/AddTeamResource", Site.Form("OrderModel.OrdersCode", order, "ResourceCheckModel.OrdersCode", order, "ResourceCheckModel.ResourcesCode", extra,
                    "ResourceCheckModel.AdultManNum", "2", "ResourceCheckModel.TotalPayable", "120"));
                Assert.Contains("<td>门票" + name + "</td>", list);
                // The new cost gets its own check row, found by the extra resource's code. It is
                // stored as non-fixed, with the supplier's name copied onto it.
                var cost = Check(order, extra);
                Assert.Equal("2\t120.00\t供应商" + name, Site.Sql("select IsFixed, TotalPayable, SupplierName from VtResourceCheck where ResourceCheckCode = '" + cost + "'"));

                // A balance row inserted straight into the table stands for a request against this
                // cost. Its "T" prefix keeps its code apart from generated draw codes.
                Site.Sql("insert into VtResourceBalance (ResourceDrawCode, ResourceCheckCode, BalanceDate, DrawDate) values ('T" + cost + "', '" + cost + "', now(), now())");
                // While a request refers to the cost, delete is refused with a message.
                Assert.Equal("抱歉，此成本已请款，无法删除！", site.Get("/Supplier/DeleteTeamResource?code=" + cost + "&tramNum=" + order));
                // Once the request row is removed, the same delete goes through and the returned
                // list no longer shows the cost.
                Site.Sql("delete from VtResourceBalance where ResourceDrawCode = 'T" + cost + "'");
                Assert.DoesNotContain("门票" + name, site.Get("/Supplier/DeleteTeamResource?code=" + cost + "&tramNum=" + order));
                // Deleting removes the check row and writes one TeamOperateRecord for the order
                // with OpState 16.
                Assert.Equal("0\t1", Site.Sql("select count(*), (select count(*) from TeamOperateRecord where TeamNum = '" + order + "' and OpState = 16) from VtResourceCheck where ResourceCheckCode = '" + cost + "'"));
            }
        }
    }
}
