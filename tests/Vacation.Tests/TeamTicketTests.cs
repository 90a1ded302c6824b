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
        private const string Root = "00000000-0000-0000-0000-000000000000";
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";

        private static string TeamOf(string order)
        {
            return Site.Sql("select TeamNum from VtOrders where OrdersCode = '" + order + "'");
        }

        /// <summary>A supplier and one of its resources (type: 字典 ResourcesType, 2 交通) added through their screens; returns the resource code.</summary>
        private static string Resource(Site site, string name, string type, string currency, string rate)
        {
            var supplier = Regex.Match(site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", "航空" + name, "Supplier.SupplierType", "2")), "id=\"code\">(GYS\\d+)<").Groups[1].Value;
            site.Post("/Resource/AddResource", Site.Form("HotResources.Supplier", supplier, "HotResources.ResourcesName", name, "HotResources.ResourcesType", type, "HotResources.IsFixed", "2",
                "HotResources.CurrencyType", currency, "HotResources.Exchange_rate", rate, "HotResources.ReservePrice", "1000"));
            return Site.Sql("select ResourcesCode from HotResources where ResourcesName = '" + name + "'");
        }

        private static Dictionary<string, string> Request(string team, string resource, string money, string rate)
        {
            return Site.Form("ResourceBalance.TeamNum", team, "ResourceBalance.ResourceCode", resource, "ResourceBalance.BalanceType", "2", "ResourceBalance.DrawMoney", money, "ResourceBalance.ExchangeRate", rate);
        }

        /// <summary>A big customer added through its screen books on the product (a child among the travellers); returns the order code.</summary>
        private static string BigCustomerOrder(Site site, string product, string date, string name)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.Nature", "2", "Distributor.IndustryNature", "2",
                "Distributor.ClientSource", "1", "Distributor.Phone", "021" + new Random().Next(10000000, 99999999), "Distributor.CreateBy", AdminLoginId, "OrganModel.CreatedBy", AdminLoginId))
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            site.Post("/BigCustomerManage/AddBigCustomer", content);
            var code = Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
            var order = site.Post("/Booking/AddBigCustomerOrder", Site.Form("line_id", product, "out_date", date, "user_num", "1", "children_num", "1", "old_num", "0",
                "tourist_info", "张三,13900000001", "visitor_info", "马大,1,1,310101198001011234,13900000003,1,0;马小,2,1,310101" + (DateTime.Today.Year - 5) + "01011234,,2,0",
                "PriceInfo", "1000|500|0|1500", "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0", "BigCustomerInfo", name + "," + code + ",2")).Trim('"');
            Assert.Matches("^DD\\d{8}$", order);
            return order;
        }

        private static string AddLeader(Site site, string team, string name)
        {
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
                var product = TeamOperationTests.OnLineProduct(site, Site.Unique("机票请款"), "2031-09-01", "2031-09-02");
                var team = TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-01", "何一", "何一,1", "吕二,2"));
                var other = TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-02", "施三", "施三,1"));
                var name = Site.Unique("机位");
                var ticket = Resource(site, name, "2", "2", "6.5");
                var hotel = Resource(site, Site.Unique("酒店"), "1", "1", "1");

                var page = site.Post("/TeamTicket/AddResourceBalance", Request(team, ticket, "1000", ""));
                var first = Site.Sql("select ResourceDrawCode from VtResourceBalance where TeamNum = '" + team + "'");
                Assert.Matches("^18\\d{8}$", first);
                Assert.Contains("<td>" + first + "</td><td>" + name + "</td><td>航空" + name + "</td><td>转账</td><td>1000.00</td><td>美元</td><td>6.5000</td><td>待付</td>", page);
                Assert.Contains("<p id=\"totals\">请款合计（人民币）6500.00，已付 0.00，未付 6500.00</p>", page);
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
                var team = TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-03", "孔一", "孔一,1"));
                var other = TeamOf(TeamOperationTests.MemberOrder(site, product, "2031-09-04", "曹二", "曹二,1"));
                var ticket = Resource(site, Site.Unique("机位"), "2", "2", "6.5");
                var hotel = Resource(site, Site.Unique("酒店"), "1", "1", "1");
                site.Post("/TeamTicket/AddResourceBalance", Request(team, ticket, "1000", ""));
                site.Post("/TeamTicket/AddResourceBalance", Request(team, ticket, "100", "7"));
                site.Post("/TeamTicket/AddResourceBalance", Request(team, hotel, "300", "1"));
                site.Post("/TeamTicket/AddResourceBalance", Request(other, ticket, "50", "1"));
                Site.Sql("update VtResourceBalance set DrawState = 1 where TeamNum = '" + team + "' and DrawMoney = 1000");

                var page = site.Get("/TeamTicket/SerachResourceBalance?code=" + team);
                Assert.Contains("<p id=\"totals\">请款合计（人民币）7200.00，已付 6500.00，未付 700.00</p>", page);
                Assert.Equal(2, Regex.Matches(page, "/TeamTicket/PaymentRequest").Count);
                Assert.Contains("<td>已付</td>", page);
                Assert.Equal("3", Site.Sql("select count(*) from VtResourceBalance where TeamNum = '" + team + "'"));

                // 未知的资源编号：不请款
                Assert.Throws<InvalidOperationException>(() => site.Post("/TeamTicket/AddResourceBalance", Request(team, "ZY-none", "10", "1")));
                Assert.Equal("3", Site.Sql("select count(*) from VtResourceBalance where TeamNum = '" + team + "'"));
            }
        }
    }
}
