/*
 * Covers marketing rules on quotas, marketing campaigns, and the flash-sale rule and quotas of a
 * campaign. All dates are counted from today through Day, so quotas stay in the future or the past
 * as each test needs. AddCampaign saves a campaign and scrapes its new code from the list it
 * returns, and the flash-sale rule and quotas are then attached to that code. Rules are saved for
 * a single quota or for every quota of a channel in a date range. Rows are read back as
 * space-joined strings through concat_ws.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 营销规则（MarketingRule）、营销活动与秒杀（MarketingActivities）。产品、渠道与库存由其他界面维护，这里直接写入数据库。
    /// </summary>
    public class MarketingTests
    {

        private static string Day(int days)
        {
            // Negative days give past dates. The yyyy-MM-dd text matches how the pages show dates.
            return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
        }

        /// <summary>A product with one channel and a quota on each of the given days from today; returns the channel and quota codes.</summary>
        private static string[] Product(string code, string name, params int[] days)
        {
            // codes[0] is the channel, and codes[i + 1] is the quota for days[i]. For example,
            // Product(code, name, 10, 15, 40) returns codeC, codeQ0, codeQ1 and codeQ2.
            var codes = new string[days.Length + 1];
            codes[0] = code + "C";
            var sql = "insert into HotInformation (InformationCode, InformationName, Type, ProductType) values ('" + code + "', '" + name + "', 1, 2);" +
                "insert into HotChannels (ChannelsCode, InformationNum, ChannelsType, ChannelsName) values ('" + codes[0] + "', '" + code + "', 1, 'B2C');";
            for (int i = 0; i < days.Length; i++)
            {
                codes[i + 1] = code + "Q" + i;
                // Every quota sells at 3000 per adult, which the flash-sale list later shows as
                // 3000.00.
                sql += "insert into HotQuota (QuotaCode, InformationNum, ChannelsCode, Dates, AdultSellPrice) values ('" + codes[i + 1] + "', '" + code + "', '" + codes[0] + "', '" + Day(days[i]) + "', 3000);";
            }
            // All the inserts go to the database in one Sql call.
            Site.Sql(sql);
            return codes;
        }

        private static string AddCampaign(Site site, string name, string type)
        {
            // Save answers with the list page. The campaign runs from today for 30 days, is open,
            // and its HTML content is later shown escaped in the edit form.
            var list = site.Post("/MarketingActivities/Save", Site.Form("MarketCode", "", "MarketName", name, "MarketType", type, "OutCity", "",
                "StartDate", Day(0), "EndDate", Day(30), "IsOpen", "1", "OrderDetailType", "", "Content", "<p>限量</p>"));
            // The code is the YX cell directly before this campaign's name cell. When there is no
            // match the result is an empty string, which the tests check for.
            return Regex.Match(list, "<td>(YX\\d+)</td>\\s*<td>" + Regex.Escape(name) + "</td>").Groups[1].Value;
        }

        [Fact]
        public void RulesOfAQuotaAreAddedInBatchAndListed()
        {
            using (var site = Site.SignedIn())
            {
                var quota = Product(Site.Unique("P"), Site.Unique("产品"), 20)[1];
                // The three rules are posted as one batch. The middle row has type 0 and zero
                // values, and only the other two are stored.
                var page = site.Post("/MarketingRule/SaveMarketingRule", Site.Form("QuotaCode", quota,
                    "Models[0].RuleType", "1", "Models[0].RuleNum", "30", "Models[0].Discount", "200",
                    "Models[1].RuleType", "0", "Models[1].RuleNum", "0", "Models[1].Discount", "0",
                    "Models[2].RuleType", "2", "Models[2].RuleNum", "4", "Models[2].Discount", "80.5"));
                Assert.Contains("库存 " + quota + " 的营销规则", page);
                // Type 1 is shown as 提前预订（天） and type 2 as 多人同行（人）, and discounts are shown with
                // two decimals.
                Assert.Contains("提前预订（天）</td>\n<td>30</td>\n<td>200.00</td>\n<td>有效", page);
                Assert.Contains("多人同行（人）</td>\n<td>4</td>\n<td>80.50</td>\n<td>有效", page);
                Assert.Equal("1 30 200.00 1\n2 4 80.50 1", Site.Sql("select concat_ws(' ', RuleType, RuleNum, Discount, IsValid) from HotInformationMarketing where QuotaCode = '" + quota + "' order by Id"));
            }
        }

        [Fact]
        public void RuleIsSetInvalidAndValidEditedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                var quota = Product(Site.Unique("P"), Site.Unique("产品"), 20)[1];
                site.Post("/MarketingRule/SaveMarketingRule", Site.Form("QuotaCode", quota, "Models[0].RuleType", "1", "Models[0].RuleNum", "30", "Models[0].Discount", "200"));
                var id = Site.Sql("select Id from HotInformationMarketing where QuotaCode = '" + quota + "'");

                // Setting validity answers with the quota's rule list.
                Assert.Contains("<td>无效</td>", site.Post("/MarketingRule/SetMarketingRuleValid", Site.Form("Id", id, "QuotaCode", quota, "IsValid", "0")));
                // This action answers with a single row whose id is rule followed by the posted
                // Index, so the page can replace that row in place.
                var row = site.Post("/MarketingRule/UpdateMarketingRuleIsValid", Site.Form("Id", id, "Index", "3", "IsValid", "1"));
                Assert.Contains("<tr id=\"rule3\">", row);
                Assert.Contains("<td>有效</td>", row);

                // Searching by Id and Index returns the rule's edit form.
                Assert.Contains("name=\"RuleNum\" value=\"30\"", site.Get("/MarketingRule/SearchMarketingRuleInfo?Id=" + id + "&Index=3"));
                row = site.Post("/MarketingRule/SaveQuotaMarketingRuleInfo", Site.Form("Id", id, "Index", "3", "RuleType", "2", "RuleNum", "6", "Discount", "90"));
                // The returned row starts with the quota's date, which here is Day(20).
                Assert.Contains("<td>" + Day(20) + "</td>\n<td>多人同行（人）</td>\n<td>6</td>\n<td>90.00</td>", row);
                Assert.Equal("2 6 90.00 1", Site.Sql("select concat_ws(' ', RuleType, RuleNum, Discount, IsValid) from HotInformationMarketing where Id = " + id));

                // A deletion answers "Y".
                Assert.Equal("Y", site.Post("/MarketingRule/DeleteMarketingRule", Site.Form("Id", id)));
                Assert.Equal("0", Site.Sql("select count(*) from HotInformationMarketing where Id = " + id));
            }
        }

        [Fact]
        public void RulesSetOnAChannelReachOnlyItsQuotasInTheDateRange()
        {
            using (var site = Site.SignedIn())
            {
                var code = Site.Unique("P");
                var name = Site.Unique("产品");
                // The quotas lie 10, 15 and 40 days out. The other product's quota at 12 days is
                // inside the range but belongs to a different channel.
                var codes = Product(code, name, 10, 15, 40);
                var other = Product(Site.Unique("P"), Site.Unique("产品"), 12);
                // The range Day(10) to Day(20) takes in the quotas at 10 and 15 days, so both ends
                // count, and it leaves out the quota at 40 days.
                var check = Site.Form("ChannelsCode", codes[0], "StartDate", Day(10), "EndDate", Day(20));
                // An empty answer means no valid rule lies in the range yet.
                Assert.Equal("", site.Post("/MarketingRule/CheckIsValidQuotaMarketingRule", check));

                var page = site.Post("/MarketingRule/SaveSetQuotaMarketingRule", Site.Form("InformationCode", code, "ChannelsCode", codes[0],
                    "StartDate", Day(10), "EndDate", Day(20), "RuleType", "1", "RuleNum", "15", "Discount", "50"));
                Assert.Contains("产品 " + name + "，渠道 B2C", page);
                Assert.Contains("<tr><td>" + Day(15) + "</td><td>提前预订（天）</td>", page);
                Assert.Equal(codes[1] + "\n" + codes[2], Site.Sql("select QuotaCode from HotInformationMarketing where QuotaCode in ('" + codes[1] + "','" + codes[2] + "','" + codes[3] + "','" + other[1] + "') order by QuotaCode"));
                // The check now answers with the rule type found in the range, "1".
                Assert.Equal("1", site.Post("/MarketingRule/CheckIsValidQuotaMarketingRule", check));

                var detail = site.Get("/MarketingRule/SearchQuotasMarketingRuleDetail?InformationCode=" + code + "&ChannelsCode=" + codes[0]);
                Assert.Contains("<tr id=\"rule1\">\n<td>" + Day(15) + "</td>", detail);
                // The two rules are listed as rows rule0 and rule1 in date order, so rule1 is the
                // Day(15) quota and no rule2 exists.
                Assert.DoesNotContain("rule2", detail);

                Site.Sql("update HotInformationMarketing set IsValid = 0 where QuotaCode = '" + codes[1] + "'");
                site.Post("/MarketingRule/SaveMarketingRule", Site.Form("QuotaCode", codes[2], "Models[0].RuleType", "2", "Models[0].RuleNum", "3", "Models[0].Discount", "20"));
                // With the Day(10) rule invalid, the valid rules in range are types 1 and 2, which
                // come back comma-joined as "1,2".
                Assert.Equal("1,2", site.Post("/MarketingRule/CheckIsValidQuotaMarketingRule", check));
                Site.Sql("update HotInformationMarketing set IsValid = 0 where QuotaCode = '" + codes[2] + "' and RuleType = 1");
                // Once the last valid type-1 rule is gone, only "2" is left.
                Assert.Equal("2", site.Post("/MarketingRule/CheckIsValidQuotaMarketingRule", check));
            }
        }

        [Fact]
        public void CampaignIsAddedListedAndEdited()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/MarketingActivities/Search", site.Get("/Home/Default"));
                var addOn = Site.Unique("附加");
                // One valid add-on with XmlKey 7 and one invalid add-on with XmlKey 8. Options use
                // XmlKey as their value, and only valid add-ons are offered.
                Site.Sql("insert into SubOrdersDetail (SubOrdersDetailCode, SubOrdersName, XmlKey, Deparmentcode, DepartmentName, IsValid) values ('" + addOn + "', '" + addOn + "', 7, 'D1', '销售部', 1), ('" + addOn + "x', '" + addOn + "x', 8, 'D1', '销售部', 0)");
                var add = site.Get("/MarketingActivities/Add");
                Assert.Contains("<option value=\"7\">" + addOn + "</option>", add);
                Assert.DoesNotContain(addOn + "x", add);

                var name = Site.Unique("活动");
                var code = AddCampaign(site, name, "2");
                Assert.NotEqual("", code);
                var list = site.Get("/MarketingActivities/Search");
                // Type 2 is shown as 限时特惠, the empty OutCity is shown as an empty cell, and IsOpen
                // 1 is shown as 开启.
                Assert.Matches("<td>" + code + "</td>\\s*<td>" + name + "</td>\\s*<td>限时特惠</td>\\s*<td></td>\\s*<td>" + Day(0) + "</td>\\s*<td>" + Day(30) + "</td>\\s*<td>开启</td>", list);
                // The id is taken from the Modify link directly before this campaign's
                // AddSecKillRule link, so it belongs to this campaign.
                var id = Regex.Match(list, "/MarketingActivities/Modify/(\\d+)\">修改</a>\\s*<a href=\"/MarketingActivities/AddSecKillRule\\?MarketCode=" + code).Groups[1].Value;

                var edit = site.Get("/MarketingActivities/Modify/" + id);
                Assert.Contains("name=\"MarketCode\" value=\"" + code + "\"", edit);
                // The stored HTML content is escaped inside the textarea.
                Assert.Contains("&lt;p&gt;限量&lt;/p&gt;</textarea>", edit);
                // A non-empty MarketCode updates the campaign instead of adding a new one.
                site.Post("/MarketingActivities/Save", Site.Form("MarketCode", code, "MarketName", name + "改", "MarketType", "3", "OutCity", "",
                    "StartDate", Day(1), "EndDate", Day(31), "IsOpen", "0", "OrderDetailType", "7", "Content", "<b>新</b>"));
                // date() drops the time part of EndDate.
                Assert.Equal(name + "改 3 0 7 <b>新</b> " + Day(31), Site.Sql("select concat_ws(' ', MarketName, MarketType, IsOpen, OrderDetailType, Content, date(EndDate)) from VtMarketing where MarketCode = '" + code + "'"));
                Assert.Contains("<option value=\"7\" selected>" + addOn + "</option>", site.Get("/MarketingActivities/Modify/" + id));
            }
        }

        [Fact]
        public void CampaignTypeCheckLooksAtOtherCampaigns()
        {
            using (var site = Site.SignedIn())
            {
                // A random six-digit type keeps other campaigns from sharing it.
                var type = new Random().Next(100000, 999999).ToString();
                var first = AddCampaign(site, Site.Unique("活动"), type);
                // The check leaves out the campaign named by MarketCode: its own type alone gives
                // "0", and a blank code gives "1".
                Assert.Equal("0", site.Post("/MarketingActivities/CheckMarketingTypeIsExists", Site.Form("MarketType", type, "MarketCode", first)));
                Assert.Equal("1", site.Post("/MarketingActivities/CheckMarketingTypeIsExists", Site.Form("MarketType", type, "MarketCode", "")));
                AddCampaign(site, Site.Unique("活动"), type);
                Assert.Equal("1", site.Post("/MarketingActivities/CheckMarketingTypeIsExists", Site.Form("MarketType", type, "MarketCode", first)));
            }
        }

        [Fact]
        public void FlashSaleRuleStartsAtTwoPeopleAndIsSavedOncePerCampaign()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("活动");
                var code = AddCampaign(site, name, "1");
                var rule = site.Get("/MarketingActivities/AddSecKillRule?MarketCode=" + code);
                Assert.Contains(code + " " + name + "（秒杀）", rule);
                Assert.Contains("name=\"Scode\" value=\"\"", rule);
                // A campaign without a rule gets an empty Scode and a prefilled party size of 2.
                Assert.Contains("name=\"BookPersonNum\" value=\"2\"", rule);

                // An empty Scode creates the rule. The 0 posted is stored as it is, so the 2 is
                // only the form's default.
                site.Post("/MarketingActivities/ModifySecKillRule", Site.Form("Scode", "", "MarketCode", code, "PayType", "2", "Partaker", "2", "BookPersonNum", "0"));
                rule = site.Get("/MarketingActivities/AddSecKillRule?MarketCode=" + code);
                var scode = Regex.Match(rule, "name=\"Scode\" value=\"(MS\\d+)\"").Groups[1].Value;
                Assert.NotEqual("", scode);
                Assert.Contains("name=\"BookPersonNum\" value=\"0\"", rule);
                Assert.Contains("<option value=\"2\" selected>预付定金</option>", rule);

                // The existing Scode updates the rule, and the query below finds one row per
                // campaign.
                site.Post("/MarketingActivities/ModifySecKillRule", Site.Form("Scode", scode, "MarketCode", code, "PayType", "1", "Partaker", "1", "BookPersonNum", "5"));
                Assert.Equal(scode + " 1 1 5", Site.Sql("select concat_ws(' ', Scode, PayType, Partaker, BookPersonNum) from VtSeckill where MarketCode = '" + code + "'"));
            }
        }

        [Fact]
        public void FlashSaleQuotasArePickedSavedListedAndEdited()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddCampaign(site, Site.Unique("活动"), "1");
                var product = Site.Unique("产品");
                // Quotas lie 5 and 6 days out and one day in the past; the past quota is not
                // offered.
                var quotas = Product(Site.Unique("P"), product, 5, 6, -1);
                // A plain GET renders the full picker page.
                Assert.Contains("<title>添加秒杀名额</title>", site.Get("/MarketingActivities/SearchQuotas?MarketCode=" + code));
                var search = "/MarketingActivities/SearchQuotas?MarketCode=" + code + "&InformationName=" + Uri.EscapeDataString(product);
                var found = site.Ajax(search);
                Assert.Contains("value=\"" + quotas[1] + "\"", found);
                Assert.Contains("value=\"" + quotas[2] + "\"", found);
                Assert.DoesNotContain(quotas[3], found);

                // Each picked quota comes back as a form row carrying a hidden QuotaCodes field.
                var add = site.Post("/MarketingActivities/AddSeckillQuota", Site.Form("MarketCode", code, "QuotaCodes", quotas[1]));
                Assert.Contains("name=\"QuotaCodes\" value=\"" + quotas[1] + "\"", add);
                // Starting an hour ago and ending two days on makes the quotas 进行中. The
                // minute-precision text matches how the list shows the window.
                var start = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm");
                var end = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd HH:mm");
                // QuotaCodes repeats for each chosen quota, and the price, count, window and
                // openness apply to every one of them.
                site.Post("/MarketingActivities/SaveSeckillQuotas", new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("MarketCode", code),
                    new KeyValuePair<string, string>("QuotaCodes", quotas[1]),
                    new KeyValuePair<string, string>("QuotaCodes", quotas[2]),
                    new KeyValuePair<string, string>("SeckillPrice", "999"),
                    new KeyValuePair<string, string>("SeckillNum", "5"),
                    new KeyValuePair<string, string>("StartTime", start),
                    new KeyValuePair<string, string>("EndTime", end),
                    new KeyValuePair<string, string>("IsOpen", "1") }));
                // Quotas already saved for the campaign are no longer offered.
                Assert.DoesNotContain("name=\"QuotaCodes\"", site.Ajax(search));

                var tours = site.Get("/MarketingActivities/SearchSecKillTours?MarketCode=" + code);
                Assert.Contains("<title>秒杀名额</title>", tours);
                Assert.Contains("共 2 条", tours);
                // The row shows the quota date, the 3000.00 sale price from Product, the flash
                // price and count, the window joined by 至, the openness and the state.
                Assert.Contains("<td>" + Day(5) + "</td>\n<td>3000.00</td>\n<td>999.00</td>\n<td>5</td>\n<td>" + start + " 至 " + end + "</td>\n<td>开启</td>\n<td>进行中</td>", tours);
                var id = Site.Sql("select Id from VtSeckillQuota where QuotaCode = '" + quotas[1] + "'");

                Assert.Contains("name=\"SeckillPrice\" value=\"999.00\"", site.Get("/MarketingActivities/ModifySeckillQuota/" + id));
                // The answer is "0" while the quota is open and "1" after it is saved with IsOpen
                // 0.
                Assert.Equal("0", site.Post("/MarketingActivities/IsCloseSeckillQuota", Site.Form("id", id)));
                site.Post("/MarketingActivities/SaveSeckillQuota", Site.Form("Id", id, "SeckillPrice", "888", "SeckillNum", "3", "StartTime", Day(3) + " 10:00", "EndTime", Day(4) + " 10:00", "IsOpen", "0"));
                Assert.Equal("1", site.Post("/MarketingActivities/IsCloseSeckillQuota", Site.Form("id", id)));
                // StartTime is stored with seconds added.
                Assert.Equal("888.00 3 0 " + Day(3) + " 10:00:00", Site.Sql("select concat_ws(' ', SeckillPrice, SeckillNum, IsOpen, StartTime) from VtSeckillQuota where Id = " + id));
            }
        }

        [Fact]
        public void FlashSaleQuotaListFiltersByStateAndOpenness()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddCampaign(site, Site.Unique("活动"), "1");
                var quotas = Product(Site.Unique("P"), Site.Unique("产品"), 5, 6, 7);
                // The flash prices 1, 2 and 3 tag three quotas: one not started and open, one
                // running but closed, and one ended and open.
                Site.Sql("insert into VtSeckillQuota (MarketCode, QuotaCode, SeckillPrice, SeckillNum, StartTime, EndTime, IsOpen, CreateDate) values " +
                    "('" + code + "', '" + quotas[1] + "', 1, 1, now() + interval 1 day, now() + interval 2 day, 1, now())," +
                    "('" + code + "', '" + quotas[2] + "', 2, 1, now() - interval 1 day, now() + interval 1 day, 0, now())," +
                    "('" + code + "', '" + quotas[3] + "', 3, 1, now() - interval 2 day, now() - interval 1 day, 1, now())");
                var list = "/MarketingActivities/SearchSecKillTours?MarketCode=" + code;
                // SeckillState 1, 2 and 3 pick not started, running and ended quotas, and an Ajax
                // request returns the list without the layout.
                var notStarted = site.Ajax(list + "&SeckillState=1");
                Assert.DoesNotContain("<html", notStarted);
                Assert.Contains("<td>1.00</td>\n<td>1</td>", notStarted);
                Assert.Contains("共 1 条", notStarted);
                Assert.Contains("<td>未开始</td>", notStarted);
                Assert.Contains("<td>2.00</td>", site.Ajax(list + "&SeckillState=2"));
                Assert.Contains("<td>已结束</td>", site.Ajax(list + "&SeckillState=3"));
                var open = site.Ajax(list + "&IsOpen=1");
                // IsOpen=1 keeps two rows and leaves out the closed quota with price 2.
                Assert.Contains("共 2 条", open);
                Assert.DoesNotContain("<td>2.00</td>", open);
            }
        }
    }
}
