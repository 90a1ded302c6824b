/*
 * Drives the team operation screens over HTTP. Products are put on line, and member bookings form
 * teams by product and leave date. The tests then work the team page, leaders and their visas,
 * group notices, name lists and the guide itinerary. OnLineProduct, MemberOrder and TeamOf are
 * internal so TeamCheckTests can reuse them, and Upload builds the multipart posts for file
 * uploads. Checks go both to the rendered pages and to the database rows, and some steps set order
 * states straight in the database to reach a branch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 团队操作：预订组团、团队页、领队与领队签证、成团与出团通知书、单程劵与名单打印、Excel 名单、虚拟名单、导游排团单
    /// </summary>
    public class TeamOperationTests
    {
        /// <summary>
        /// Source of the mobiles and ID tails drawn by MemberOrder. Mobiles are drawn under its
        /// lock.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>A product on line (线路类型 productType) with a B2C channel and quota for two days and one day of itinerary; returns its code.</summary>
        internal static string OnLineProduct(Site site, string name, string from, string to, string productType = "1")
        {
            // Product fields go as multipart parts whose names are quoted. The answer page carries
            // the new CP code, which every later step needs.
            var content = new MultipartFormDataContent();
            foreach (var field in Site.Form("InformationId", "0", "InformationCode", "", "CreateByName", "系统管理员", "CurrentOperatorType", "0", "InformationName", name,
                "Type", "2", "ProductType", productType, "Departcity", "HZ", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "5", "Features", "集合时间：出发前一天通知"))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            var code = Regex.Match(site.Post("/Product/SaveProduct", content), "id=\"code\">(CP\\d+)<").Groups[1].Value;
            // One itinerary day is inserted straight into HotTravel. The guide itinerary page and
            // the visa Excel later show its title and content.
            Site.Sql("insert into HotTravel (TravelCode, InformationNum, Days, Title, Content, Traffic, Diet) values ('" + Site.Unique("T") + "', '" + code + "', 1, '杭州—三亚', '抵达三亚入住酒店', '1', '1,3')");
            // Saves a B2C channel of ChannelsType 1. Its code is then read back from HotChannels
            // by product and type for the quota.
            site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", code, "ChannelsType", "1", "RewardMoney", "0"));
            var channelCode = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "' and ChannelsType = 1");
            // A quota of 20 per day from from to to, at 1000 per adult and 500 per child.
            // MemberOrder's price of 1000 per traveller follows from this.
            site.Post("/Quota/SaveQuotas", Site.Form("InformationCode", code, "QuotaModel.ChannelsCode", channelCode, "StartDate", from, "EndDate", to,
                "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", "1000", "QuotaModel.ChildSellPrice", "500", "QuotaModel.StorePrice", "0"));
            // Submit, audit and put on line run in this order. The same form serves both the
            // submit step and the on-line step.
            var act = Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0");
            site.Post("/ProductManagement/SubmitAudit", act);
            site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
            site.Post("/ProductManagement/SetProductOnLine", act);
            return code;
        }

        /// <summary>A registered member calling in books adults (travellers "name,sex" (sex 1 男 2 女)); returns the order code.</summary>
        internal static string MemberOrder(Site site, string product, string date, string name, params string[] travellers)
        {
            string mobile;
            // A 137 prefix with a random tail, so each call registers a new member.
            lock (Numbers) mobile = "137" + Numbers.Next(10000000, 99999999);
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", name, "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
            site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
            var visitors = new List<string>();
            // Each traveller gets the sex given by the caller and a random four-digit tail on a
            // fixed ID prefix, so IDs differ within an order.
            foreach (var t in travellers)
                visitors.Add(t + ",1,31010119900101" + Numbers.Next(1000, 9999) + "," + mobile + ",1,0");
            // All travellers are booked as adults, so the total is 1000 per head. Three travellers
            // give 3000.
            var code = site.Post("/Booking/AddMemberOrder", Site.Form("line_id", product, "out_date", date, "user_num", travellers.Length.ToString(), "children_num", "0", "old_num", "0",
                "tourist_info", name + "," + mobile, "visitor_info", string.Join(";", visitors), "PriceInfo", "1000|500|0|" + 1000 * travellers.Length,
                "PayType", "1", "IsSum", "1", "FightRoom", "-1", "TotalInsurancePrice", "0")).Trim('"');
            Assert.Matches("^DD\\d{8}$", code);
            return code;
        }

        /// <summary>
        /// Reads the team a booking was grouped into.
        /// </summary>
        internal static string TeamOf(string order)
        {
            return Site.Sql("select TeamNum from VtOrders where OrdersCode = '" + order + "'");
        }

        /// <summary>
        /// Builds a multipart post from form fields and file pairs, where files holds a field name
        /// then a file name, repeated. Each file's bytes are 内容 followed by its name, so a later
        /// download can be matched to the upload.
        /// </summary>
        internal static MultipartFormDataContent Upload(Dictionary<string, string> form, params string[] files)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in form)
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // A step of two walks the name pairs, field name first.
            for (int i = 0; i < files.Length; i += 2)
                content.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("内容 " + files[i + 1])), "\"" + files[i] + "\"", "\"" + files[i + 1] + "\"");
            return content;
        }

        /// <summary>
        /// Orders on the same product and leave date share one TD team, and another date gets
        /// another team. The team page counts orders and travellers, and leaders are added, changed
        /// and removed there.
        /// </summary>
        [Fact]
        public void TeamPageShowsTheOrdersTravellersAndLeadersOfATeamFormedFromBookings()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/TeamOperation/QueryTeamModel", site.Get("/Home/Default"));
                var product = OnLineProduct(site, Site.Unique("团队游"), "2031-05-01", "2031-05-02");
                var first = MemberOrder(site, product, "2031-05-01", "赵一", "赵一,1", "钱二,2");
                var second = MemberOrder(site, product, "2031-05-01", "孙三", "孙三,1");
                var other = MemberOrder(site, product, "2031-05-02", "李四", "李四,1");
                var team = TeamOf(first);
                Assert.Matches("^TD\\d{8}$", team);
                Assert.Equal(team, TeamOf(second));
                Assert.NotEqual(team, TeamOf(other));
                // GroupCode is the product code, an underscore and the leave date as two-digit
                // year, month and day.
                Assert.Equal(team + "\t" + product + "\t2031-05-01", Site.Sql("select TramNum, ProductCode, LeaveDate from TeamGroup where GroupCode = '" + product + "_310501'"));

                var page = site.Get("/TeamOperation/QueryTeamModel?teamCode=" + team);
                // The page shows 2 orders and 2 + 1 = 3 travellers. The order on the other date
                // stays off the page.
                Assert.Contains("<td id=\"orderCount\">2</td>", page);
                Assert.Contains("<td id=\"peopleCount\">3</td>", page);
                Assert.Contains(first, page);
                Assert.Contains(second, page);
                Assert.DoesNotContain(other, page);
                // Travellers are listed with upper-case pinyin, and sex 2 is shown as 女.
                Assert.Contains("<td>钱二</td><td>QIAN ER</td><td>女</td>", page);

                // A leader typed in directly. The page renders its Sex 1 as 女 and its papers type
                // 2 as 护照.
                Assert.Equal("\"success\"", site.Post("/TeamOperation/AddTeamLeader", Site.Form("TeamGroupModel.TramNum", team, "TeamLeaderModel.LeaderName", "周领队", "TeamLeaderModel.Sex", "1",
                    "TeamLeaderModel.LeaderPapersType", "2", "TeamLeaderModel.PapersNum", "E12345678", "TeamLeaderModel.Phone", "13800000009")));
                page = site.Get("/TeamOperation/QueryTeamModel?teamCode=" + team);
                Assert.Contains("<td id=\"leaderCount\">1</td>", page);
                Assert.Contains("<td>周领队</td><td>女</td><td>护照</td><td>E12345678</td>", page);
                var leader = Site.Sql("select TeamLeaderCode from TeamLeader where TeamNum = '" + team + "'");
                // The edit form comes prefilled with the stored papers number.
                Assert.Contains("value=\"E12345678\"", site.Get("/TeamOperation/ModifyTeamLeader?code=" + leader));
                // The update answers with the refreshed leader rows, which show the new number.
                Assert.Contains("<td>周领队</td><td>女</td><td>护照</td><td>E99999999</td>", site.Post("/TeamOperation/UpdateTeamLeader", Site.Form("TeamLeaderModel.TeamLeaderCode", leader, "TeamLeaderModel.TeamNum", team,
                    "TeamLeaderModel.LeaderName", "周领队", "TeamLeaderModel.Sex", "1", "TeamLeaderModel.LeaderPapersType", "2", "TeamLeaderModel.PapersNum", "E99999999")));
                // Deleting answers with the team lists without the leader, and the row is gone.
                Assert.DoesNotContain("周领队", site.Get("/TeamOperation/DeleteTeamLeader?code=" + leader + "&teamnum=" + team));
                Assert.Equal("0", Site.Sql("select count(*) from TeamLeader where TeamNum = '" + team + "'"));
            }
        }

        /// <summary>
        /// A group notice must be a Word file. Saving it records the team and log entries, and the
        /// notice downloads as sent. The departure notice also needs a balance bill while a debt
        /// remains.
        /// </summary>
        [Fact]
        public void GroupNoticesAreUploadedRecordedSentAndDownloaded()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("通知书"), "2031-06-01", "2031-06-01");
                var order = MemberOrder(site, product, "2031-06-01", "吴六", "吴六,1", "郑七,2");
                var team = TeamOf(order);
                var form = Site.Form("OrdersModel.OrdersCode", order, "OrdersModel.TeamNum", team, "ProductCode", product, "LeaveDate", "2031-06-01");
                // For two travellers at 1000 each and nothing paid, total and debt are both 2000,
                // and the amount is also written in Chinese capital numerals.
                var page = site.Get("/TeamOperation/ModifyCreateClustering?code=" + order + "&productCode=" + product + "&leaveDate=2031-06-01");
                Assert.Contains("<td>贰仟元整</td>", page);
                Assert.Contains("<td id=\"debt\">2000.00</td>", page);

                var state = Site.Sql("select OperateState from VtOrders where OrdersCode = '" + order + "'");
                // A file not named as a Word document is refused, and no notice row is written.
                Assert.Contains("上传的附件不是Word文档", site.Post("/TeamOperation/SaveCreateClustering", Upload(form, "fileUpload", "notice.txt")));
                Assert.Equal("0", Site.Sql("select count(*) from TeamInGroupNotice where OrdersCode = '" + order + "'"));
                page = site.Post("/TeamOperation/SaveCreateClustering", Upload(form, "fileUpload", "notice.doc"));
                Assert.Contains("<p id=\"message\">添加成功!</p>", page);
                // the order is not in 已解除 (401), so its state stays
                Assert.Contains("<td id=\"state\">" + state + "</td>", page);
                // The notice row carries the team, and the order keeps the state read before the
                // upload.
                Assert.Equal(team + "\t" + state, Site.Sql("select n.TeamNum, o.OperateState from TeamInGroupNotice n join VtOrders o on o.OrdersCode = n.OrdersCode where n.OrdersCode = '" + order + "'"));
                // The team log gets OpState 11 with a message naming the order.
                Assert.Equal("11\t。订单code：" + order + "的成团通知书已制作", Site.Sql("select OpState, OperatorContent from TeamOperateRecord where TeamNum = '" + team + "'"));
                Assert.Equal("制作成团通知书", Site.Sql("select OperateContent from VtOrdersRecord where OrdersCode = '" + order + "'"));
                // PrintZTGroup returns the uploaded bytes exactly as Upload built them.
                Assert.Equal("内容 notice.doc", site.Get("/TeamOperation/PrintZTGroup?code=" + order));

                // The print takes every amount from the query string. CTotalAccounts is the
                // capital-numeral amount, URL-encoded.
                Assert.Contains("<td>2000（贰仟元整）</td>", site.Get("/TeamOperation/PrintClustering?OrdersCode=" + order + "&TeamNum=" + team + "&PeopleCount=2&TotalAccounts=2000&FrontMoney=0&Debt=2000&CTotalAccounts=%E8%B4%B0%E4%BB%9F%E5%85%83%E6%95%B4&MakeDate=2031-01-01&LeaveDate=2031-06-01&TotalPaid=0&ProductCode=" + product));

                // 有尾款：出团通知书与余款账单都要上传
                form["Debt"] = "2000";
                // With only the tour notice uploaded, the save fails and no TeamOutGroupNotice row
                // is written.
                Assert.Contains("添加失败", site.Post("/TeamOperation/SaveTours", Upload(form, "fileUploadTours", "tour.doc")));
                Assert.Equal("0", Site.Sql("select count(*) from TeamOutGroupNotice where OrdersCode = '" + order + "'"));
                Assert.Equal("此订单无出团余款账单！", site.Get("/TeamOperation/BalanceBilling?code=" + order));
                // The order state is set to 505 directly before the second attempt. With both
                // files uploaded, the page then shows 408 and the team log reaches OpState 13.
                Site.Sql("update VtOrders set OperateState = 505 where OrdersCode = '" + order + "'");
                page = site.Post("/TeamOperation/SaveTours", Upload(form, "fileUploadTours", "tour.doc", "fileUploadBill", "bill.docx"));
                Assert.Contains("<p id=\"message\">添加成功!</p>", page);
                Assert.Contains("<td id=\"state\">408</td>", page);
                Assert.Equal("13", Site.Sql("select max(OpState) from TeamOperateRecord where TeamNum = '" + team + "'"));
                Assert.Equal("内容 tour.doc", site.Get("/TeamOperation/PrintOutGroup?code=" + order));
                Assert.Equal("内容 bill.docx", site.Get("/TeamOperation/BalanceBilling?code=" + order));
                // PrintBill shows the pay-by date and the debt taken from the query string.
                Assert.Contains("请于 2031-05-20 前付清余款 2000 元", site.Get("/TeamOperation/PrintBill?OrdersCode=" + order + "&PeopleCount=2&TotalAccounts=2000&FrontMoney=0&Debt=2000&MakeDate=2031-01-01&TotalPaid=0&PayTimeDays=2031-05-20&ProductCode=" + product));
                // With the same advance and pay days, a leave date far ahead answers true and
                // today's date answers false.
                Assert.Equal("true", site.Post("/TeamOperation/FinalPayTimeChange", Site.Form("LeaveDate", "2031-06-01", "AdvanceDays", "3", "PayTimeDays", "24")));
                Assert.Equal("false", site.Post("/TeamOperation/FinalPayTimeChange", Site.Form("LeaveDate", DateTime.Today.ToString("yyyy-MM-dd"), "AdvanceDays", "3", "PayTimeDays", "24")));
            }
        }

        /// <summary>
        /// Leaders picked from the leader list can carry visa costs, and they count on the name
        /// lists and the Excel beside the travellers.
        /// </summary>
        [Fact]
        public void LeadersFromTheLeaderListCarryVisasAndCountOnTheNameListsAndExcel()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("名单"), "2031-07-01", "2031-07-01");
                var order = MemberOrder(site, product, "2031-07-01", "冯八", "冯八,1", "陈九,2", "褚十,2");
                var team = TeamOf(order);
                var name = Site.Unique("领队");
                // The leader is added to the general leader list, and its LeaderCode is read back
                // by its unique name.
                site.Post("/Leader/AddLeader", Site.Form("HotLeader.Name", name, "HotLeader.Sex", "0", "HotLeader.JobNumber", Site.Unique("J"), "HotLeader.IdCard", Site.Unique("I"), "HotLeader.Phone", "13800000001", "HotLeader.IsValid", "1"));
                var leaderNum = Site.Sql("select LeaderCode from HotLeader where Name = '" + name + "'");
                var list = site.Get("/TeamOperation/QueryLeader?teamCode=" + team + "&HotLeaderModel.Name=" + name);
                Assert.Contains("<td>" + leaderNum + "</td><td>" + name + "</td><td>男</td>", list);
                // Adding by LeaderNum alone copies name, sex and phone from the leader list. A
                // form with an empty name and no number answers Fail.
                Assert.Equal("\"success\"", site.Post("/TeamOperation/AddTeamLeader", Site.Form("TeamGroupModel.TramNum", team, "TeamLeaderModel.LeaderNum", leaderNum)));
                Assert.Equal("\"Fail\"", site.Post("/TeamOperation/AddTeamLeader", Site.Form("TeamGroupModel.TramNum", team, "TeamLeaderModel.LeaderName", "")));
                var leader = Site.Sql("select TeamLeaderCode from TeamLeader where TeamNum = '" + team + "'");
                Assert.Equal(name + "\t0\t13800000001", Site.Sql("select LeaderName, Sex, Phone from TeamLeader where TeamLeaderCode = '" + leader + "'"));

                var supplierName = Site.Unique("签证社");
                // The supplier code is read from the answer page of the add.
                var supplier = Regex.Match(site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", supplierName, "Supplier.SupplierType", "1")), "id=\"code\">(GYS\\d+)<").Groups[1].Value;
                var visaName = Site.Unique("日本签证");
                // A fixed visa resource priced at 350 for adults and for children.
                site.Post("/Resource/AddResource", Site.Form("HotResources.Supplier", supplier, "HotResources.ResourcesName", visaName, "HotResources.ResourcesType", "1", "HotResources.IsFixed", "1",
                    "HotResources.CurrencyType", "1", "HotResources.Exchange_rate", "1", "HotResources.ReservePrice", "350", "HotResources.ChildrenPrice", "350"));
                var visa = Site.Sql("select ResourcesCode from HotResources where ResourcesName = '" + visaName + "'");
                var visaForm = Site.Form("TeamGroupModel.TramNum", team, "TeamLeaderModel.TeamLeaderCode", leader, "TeamLeaderModel.LeaderName", name, "VtResourceCheck.ResourcesCode", visa);
                // Adding the visa writes a cost row for the leader on the team: one adult at 350.
                // It is the team's only cost, so the accounting shows 350.00/0.00.
                var page = site.Post("/TeamOperation/AddTeamLeaderVisa", visaForm);
                var check = Site.Sql("select ResourceCheckCode from VtResourceCheck where TeamLeaderCode = '" + leader + "'");
                Assert.Contains("<td>" + check + "</td><td>" + visaName + "</td><td>" + supplierName + "</td>", page);
                Assert.Equal("350.00/0.00", Regex.Match(site.Get("/TeamCheck/ModifyTeamCheck?code=" + team), "id=\"teamTotalPayable\">([^<]*)<").Groups[1].Value);
                Assert.Equal(team + "\t350.00\t1", Site.Sql("select TeamNum, TotalPayable, AdultManNum from VtResourceCheck where ResourceCheckCode = '" + check + "'"));
                // Deleting needs the cost row's code added to the same form.
                visaForm["VtResourceCheck.ResourceCheckCode"] = check;
                Assert.DoesNotContain(visaName, site.Post("/TeamOperation/DeleteTeamLeaderVisa", visaForm));
                Assert.Equal("0", Site.Sql("select count(*) from VtResourceCheck where TeamLeaderCode = '" + leader + "'"));

                // 名单：一位领队、三位旅客（男 冯八与男领队，女 陈九、褚十）
                Assert.Contains("<p id=\"counts\">共 4 人，男 2 人，女 2 人</p>", site.Get("/TeamOperation/ToGangAo?teamCode=" + team));
                // The print lists split the same 4 people into 1 leader and 3 travellers. The
                // leader's Sex 0 counts as male.
                Assert.Contains("<p id=\"counts\">领队 1 人，旅客 3 人，共 4 人</p>", site.Get("/TeamOperation/PrintGangAo?teamCode=" + team));
                var chuJing = site.Get("/TeamOperation/ToChuJing?teamCode=" + team);
                Assert.Contains("<p id=\"counts\">共 4 人，男 2 人，女 2 人</p>", chuJing);
                Assert.Contains("出发 2031年7月1日", chuJing);
                Assert.Contains("<p id=\"counts\">领队 1 人，旅客 3 人，共 4 人</p>", site.Get("/TeamOperation/PrintChuJing?teamCode=" + team));
                // The visaType 3 Excel carries the team code, the surname CHEN in upper case, the
                // head count 4 and the itinerary title from OnLineProduct.
                var excel = site.Get("/TeamOperation/CreateExcel?teamCode=" + team + "&visaType=3");
                Assert.Contains("<Data ss:Type=\"String\">" + team + "</Data>", excel);
                Assert.Contains("<Data ss:Type=\"String\">CHEN</Data>", excel);
                Assert.Contains("<Data ss:Type=\"String\">4</Data>", excel);
                Assert.Contains("<Data ss:Type=\"String\">杭州—三亚</Data>", excel);

                // 虚拟名单：移出一人，再从单户名单加回
                var chen = Site.Sql("select TravellerId from VtOrdersTraveller where OrdersCode = '" + order + "' and Name = '陈九'");
                // The virtual list counts travellers only, 3, without the leader.
                Assert.Contains("<p id=\"count\">名单 3 人</p>", site.Get("/NameList/VirtualNameList?teamCode=" + team));
                // Removing one traveller lowers the virtual list to 2 and the exit print to 2
                // travellers plus the leader.
                site.Get("/NameList/VirtualDelete?param=" + chen + "&teamCode=" + team);
                Assert.Contains("<p id=\"count\">名单 2 人</p>", site.Get("/NameList/VirtualNameList?teamCode=" + team));
                Assert.Contains("<p id=\"counts\">领队 1 人，旅客 2 人，共 3 人</p>", site.Get("/TeamOperation/PrintChuJing?teamCode=" + team));
                // The traveller is found again by name and saved back by its id through chkList.
                Assert.Contains("value=\"" + chen + "\"", site.Get("/NameList/VirtualTravellerSearch?param=陈九"));
                site.Post("/NameList/NameListSaveVirtualTraveller", Site.Form("chkList", chen));
                var names = site.Get("/NameList/VirtualNameList?teamCode=" + team);
                Assert.Contains("<p id=\"count\">名单 3 人</p>", names);
                // The list shows joined lower-case pinyin, while the print splits surname and
                // given name in upper case.
                Assert.Contains("<td>陈九</td><td>chenjiu</td>", names);
                Assert.Contains("<td>陈九</td><td>CHEN</td><td>JIU</td><td>女</td><td></td><td>身份证</td>", site.Get("/TeamOperation/PrintChuJing?teamCode=" + team));
            }
        }

        /// <summary>
        /// Two teams on consecutive days each read only their own travellers. The second list
        /// counts 2 and holds none of the first team.
        /// </summary>
        [Fact]
        public void EachTeamsVirtualNameListIsReadFromItsOwnTravellers()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("名单"), "2031-07-01", "2031-07-02");
                var first = TeamOf(MemberOrder(site, product, "2031-07-01", "蒋一", "蒋一,1"));
                var second = TeamOf(MemberOrder(site, product, "2031-07-02", "沈二", "沈二,1", "韩三,2"));
                Assert.Contains("<td>蒋一</td>", site.Get("/NameList/VirtualNameList?teamCode=" + first));
                var names = site.Get("/NameList/VirtualNameList?teamCode=" + second);
                Assert.Contains("<p id=\"count\">名单 2 人</p>", names);
                Assert.DoesNotContain("蒋一", names);
            }
        }

        /// <summary>
        /// The product's itinerary becomes a guide itinerary for the team. It is stored, edited and
        /// written out as a static page named by the team code.
        /// </summary>
        [Fact]
        public void GuideItineraryIsMadeFromTheProductEditedAndSavedAsAPage()
        {
            using (var site = Site.SignedIn())
            {
                var product = OnLineProduct(site, Site.Unique("排团"), "2031-08-01", "2031-08-01");
                var team = TeamOf(MemberOrder(site, product, "2031-08-01", "卫一", "卫一,1"));
                // With isOut=false the route is rendered from the product's HotTravel day. An
                // unknown product with isOut=true renders the error element.
                var line = site.Get("/GuideTours/Itinerary?ProductCode=" + product + "&isOut=false");
                Assert.Contains("<h1>线路行程</h1>", line);
                Assert.Contains("<td>第1天</td><td><b>杭州—三亚</b><br />抵达三亚入住酒店</td><td>飞机</td><td>早餐晚餐</td>", line);
                Assert.Contains("<p id=\"error\">", site.Get("/GuideTours/Itinerary?ProductCode=CP999999&isOut=true"));

                // Opening the page builds the itinerary, stores it in GuideTours and writes the
                // team's static page.
                var page = site.Get("/GuideTours/GetGuideTours?teamCode=" + team + "&productCode=" + product);
                Assert.Contains("<h1>导游排团单 " + team + "</h1>", page);
                Assert.Contains("杭州—三亚", Site.Sql("select GuideTours from GuideTours where TeamCode = '" + team + "'"));
                Assert.Contains("抵达三亚入住酒店", site.Get("/GuideTours/" + team + ".html"));

                // The posted HTML is stored as sent, shown in the preview and written into the
                // static page.
                page = site.Post("/GuideTours/UpdateGuideTours", Site.Form("GuideToursModel.TeamCode", team, "GuideToursModel.ProductCode", product, "GuideToursModel.GuideTours", "<p>第一天 集合于萧山机场</p>"));
                Assert.Contains("<div id=\"preview\"><p>第一天 集合于萧山机场</p></div>", page);
                Assert.Equal("<p>第一天 集合于萧山机场</p>", Site.Sql("select GuideTours from GuideTours where TeamCode = '" + team + "'"));
                var saved = site.Get("/GuideTours/" + team + ".html");
                Assert.Contains("<h1>导游排团单</h1>", saved);
                Assert.Contains("<p>第一天 集合于萧山机场</p>", saved);
                // The team page links the saved static page.
                Assert.Contains("/GuideTours/" + team + ".html", site.Get("/TeamOperation/QueryTeamModel?teamCode=" + team));
                Assert.Contains("<p>第一天 集合于萧山机场</p>", site.Get("/GuideTours/" + team + ".html"));

                // reached by a name the server does not know, the page is still made from the site itself
                foreach (var path in new[] { "/TeamOperation/QueryTeamModel?teamCode=" + team, "/GuideTours/GetGuideTours?teamCode=" + team + "&productCode=" + product })
                {
                    // Each pass deletes the stored itinerary first, so finding it again afterwards
                    // shows the request with a foreign Host header rebuilt it.
                    Site.Sql("delete from GuideTours where TeamCode = '" + team + "'");
                    var request = new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + path);
                    request.Headers.Host = "vacation.example";
                    Assert.True(site.Send(request).IsSuccessStatusCode);
                    Assert.Contains("杭州—三亚", Site.Sql("select GuideTours from GuideTours where TeamCode = '" + team + "'"));
                }

                // the file download and the clean-up of numbered pages answer no request of their own
                var views = Path.Combine(TeamSearchTests.MailFolder(), "..", "..", "src", "Views", "Group", "GuideTours");
                // Asked to download a view file by its path, the answer must not carry the text
                // GuideTuous.
                Assert.DoesNotContain("GuideTuous", site.Get("/GuideTours/ResponseExcel?fileName=a.xls&filePath=" + Site.Q(Path.Combine(views, "Traveller.aspx"))));
                // A numbered page is written by the test. ModifyTraveller called with another
                // numbered name must leave it in place, and the test removes it afterwards.
                var numbered = Path.Combine(views, "20000101000000.aspx");
                File.WriteAllText(numbered, "");
                site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + "/GuideTours/ModifyTraveller?fileName=99999999999999.aspx"));
                Assert.True(File.Exists(numbered));
                File.Delete(numbered);
            }
        }

        /// <summary>
        /// When the team's only order is set to OrderState 3 directly, both name lists count 0
        /// people. Each list is read through a new signed-in session.
        /// </summary>
        [Fact]
        public void NameListsOfATeamWhoseOrdersAreAllCancelledCountNobody()
        {
            using (var site = Site.SignedIn())
            {
                var order = MemberOrder(site, OnLineProduct(site, Site.Unique("空团"), "2031-09-01", "2031-09-01"), "2031-09-01", "韩一", "韩一,1");
                Site.Sql("update VtOrders set OrderState = 3 where OrdersCode = '" + order + "'");
                foreach (var list in new[] { "ToGangAo", "ToChuJing" })
                    using (var fresh = Site.SignedIn())
                        Assert.Contains("<p id=\"counts\">共 0 人，男 0 人，女 0 人</p>", fresh.Get("/TeamOperation/" + list + "?teamCode=" + TeamOf(order)));
            }
        }
    }
}
