/*
 * Exercises the channel, quota, quota-resource, marketing-rule and total-quota screens end to end,
 * all through a signed-in site. Each test seeds product and resource rows straight into the
 * database, drives the screens with form posts and GETs, and checks both the returned HTML and the
 * stored rows. The private helpers build on one another: Product gives a code for AddChannel, the
 * channel code feeds AddQuotas, and QuotaCode reads back the per-day codes that AddQuotas created.
 * Quota dates sit in 2030 and every code comes from Site.Unique, so each test works on rows of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 产品渠道、渠道库存（按月、批量添加、修改、锁定、删除、资源、营销规则）、产品总库存
    /// </summary>
    public class QuotasTests
    {

        /// <summary>Form fields that may repeat a name (SelResources, SelQuotas).</summary>
        private static FormUrlEncodedContent Pairs(params string[] pairs)
        {
            // Builds the body from alternating name, value arguments so that one name can repeat,
            // which is needed for multi-select fields. An odd count makes pairs[i + 1] run past
            // the end and throw IndexOutOfRangeException.
            var list = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < pairs.Length; i += 2)
                list.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            return new FormUrlEncodedContent(list);
        }

        /// <summary>A product row (the product screens belong to another area), returning its code.</summary>
        private static string Product(int state)
        {
            // The same code is also used in the product name, which later assertions match in page
            // titles, for example the product name followed by B2B.
            var code = Site.Unique("P");
            // The state value decides whether dates can show as grouped; the last test runs this
            // with 5, 6 and 1.
            Site.Sql("insert into HotInformation (InformationCode, InformationName, State) values ('" + code + "', '线路" + code + "', " + state + ")");
            return code;
        }

        /// <summary>A resource row, returning its code.</summary>
        private static string Resource(string name, int type, int isFixed, int isValid = 2)
        {
            // IsValid defaults to 2, which matches the IsValid=2 filter used by the resource
            // searches; a row with 3 is left out of those results.
            var code = Site.Unique("R");
            Site.Sql("insert into HotResources (ResourcesCode, ResourcesName, ResourcesType, IsFixed, IsValid) values ('" + code + "', '" + name + "', " + type + ", " + isFixed + ", " + isValid + ")");
            return code;
        }

        /// <summary>Adds a channel through the channel screen and returns its code.</summary>
        private static string AddChannel(Site site, string product, int type)
        {
            // ChannelsId 0 and an empty ChannelsCode make the screen create a new channel rather
            // than edit one.
            var page = site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", "0", "ChannelsCode", "", "InformationNum", product, "ChannelsType", type.ToString(), "RewardMoney", "10"));
            // The code is read back by product and type, so this assumes at most one channel of
            // each type per product, which the type check in the first test also enforces.
            var code = Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + product + "' and ChannelsType = " + type);
            Assert.Contains(code, page);
            return code;
        }

        private static string AddQuotas(Site site, string product, string channel, string start, string end, params string[] resources)
        {
            // Every generated day gets a basic quota of 20 and prices of 1999, 999 and 2999. Later
            // tests look for exactly these values as 1999.00, 999.00 and 2999.00.
            var pairs = new List<string> { "InformationCode", product, "QuotaModel.ChannelsCode", channel, "StartDate", start, "EndDate", end,
                "QuotaModel.BasicQuota", "20", "QuotaModel.AdultSellPrice", "1999", "QuotaModel.ChildSellPrice", "999", "QuotaModel.StorePrice", "2999" };
            // Each resource becomes its own SelResources field, so every generated day is linked
            // to all of them.
            foreach (var r in resources)
                pairs.AddRange(new[] { "SelResources", r });
            // Returns the page the save produces, which the tests read as the month list for the
            // channel.
            return site.Post("/Quota/SaveQuotas", Pairs(pairs.ToArray()));
        }

        private static string QuotaCode(string channel, string date)
        {
            // Assumes one quota row per channel and date; the batch-add test shows a second add
            // does not create a duplicate.
            return Site.Sql("select QuotaCode from HotQuota where ChannelsCode = '" + channel + "' and Dates = '" + date + "'");
        }

        [Fact]
        public void ChannelsAreAddedEditedCheckedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                var product = Product(1);
                Assert.Contains("新渠道", site.Get("/Channels/ModifyChannels?InformationNum=" + product));
                var b2b = AddChannel(site, product, 2);
                // The type check answers Y when the product already has a channel of that type.
                // When ChannelsCode names that very channel, it is left out, so editing it is not
                // reported as a clash.
                Assert.Equal("Y", site.Post("/Channels/CheckChannelsTypeIsExists", Site.Form("InformationNum", product, "ChannelsType", "2")));
                Assert.Equal("N", site.Post("/Channels/CheckChannelsTypeIsExists", Site.Form("InformationNum", product, "ChannelsType", "1")));
                Assert.Equal("N", site.Post("/Channels/CheckChannelsTypeIsExists", Site.Form("InformationNum", product, "ChannelsType", "2", "ChannelsCode", b2b)));

                var id = Site.Sql("select ChannelsId from HotChannels where ChannelsCode = '" + b2b + "'");
                // Passing the existing id and code turns the save into an edit; 35.5 comes back
                // formatted with two decimals.
                var page = site.Post("/Channels/SaveChannels", Site.Form("ChannelsId", id, "ChannelsCode", b2b, "InformationNum", product, "ChannelsType", "2", "RewardMoney", "35.5"));
                Assert.Contains("value=\"35.50\"", page);
                var b2c = AddChannel(site, product, 1);
                var detail = site.Get("/Channels/DetailChannels?InformationNum=" + product);
                Assert.Contains("<td>" + b2b + "</td><td>B2B</td><td>35.50</td>", detail);
                Assert.Contains("<td>" + b2c + "</td><td>B2C</td><td>10.00</td>", detail);

                // SearchQuotaByChannel reports whether the channel has any quota rows: False
                // before the one-day add, True after it.
                Assert.Equal("False", site.Post("/Channels/SearchQuotaByChannel", Site.Form("ChannelsCode", b2c)));
                AddQuotas(site, product, b2c, "2030-01-01", "2030-01-01");
                Assert.Equal("True", site.Post("/Channels/SearchQuotaByChannel", Site.Form("ChannelsCode", b2c)));
                // The pattern requires the delete form's onsubmit to call deleteChannel and that
                // function to fetch SearchQuotaByChannel before its first closing brace, so the
                // page checks for quotas before it deletes.
                Assert.Matches("onsubmit=\"return deleteChannel\\(this\\)\"[\\s\\S]*function deleteChannel\\(form\\) \\{[^}]*fetch\\(\"/Channels/SearchQuotaByChannel\"", site.Get("/Channels/ModifyChannels?InformationNum=" + product));
                // An empty response is the expected result of deleting the B2B channel, which has
                // no quotas.
                Assert.Equal("", site.Post("/Channels/DeleteChannel", Site.Form("ChannelsCode", b2b)));
                Assert.DoesNotContain(b2b, site.Get("/Channels/DetailChannels?InformationNum=" + product));
            }
        }

        [Fact]
        public void QuotasAreAddedInBatchListedByMonthEditedLockedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                var product = Product(1);
                var channel = AddChannel(site, product, 2);
                Assert.Contains("name=\"QuotaModel.ChannelsCode\" value=\"" + channel + "\"", site.Get("/Quota/AddQuotas?InformationCode=" + product + "&ChannelsCode=" + channel));
                // The range from 30 March to 2 April covers two months, so it yields four daily
                // rows and a link for each month.
                var months = AddQuotas(site, product, channel, "2030-03-30", "2030-04-02");
                Assert.Contains("线路" + product + " B2B", months);
                Assert.Contains("Month=2030-03\">2030-03<", months);
                Assert.Contains("Month=2030-04\">2030-04<", months);
                Assert.Equal("4", Site.Sql("select count(*) from HotQuota where ChannelsCode = '" + channel + "' and InformationNum = '" + product + "'"));

                // The month view for 2030-03 lists only 30 and 31 March, not the April days from
                // the same batch.
                var list = site.Get("/Quota/SearchQuotasByMonth?InformationCode=" + product + "&ChannelsCode=" + channel + "&Month=2030-03");
                Assert.Contains("<td>2030-03-30</td>", list);
                Assert.Contains("<td>2030-03-31</td>", list);
                Assert.DoesNotContain("2030-04-01", list);
                Assert.Contains("<td>1999.00</td><td>999.00</td><td>2999.00</td>", list);

                var id = Site.Sql("select QuotaId from HotQuota where ChannelsCode = '" + channel + "' and Dates = '2030-03-31'");
                Assert.Contains("name=\"BasicQuota\" value=\"20\"", site.Get("/Quota/ModifyQuotaInfo?QuotaId=" + id + "&InformationNum=" + product));
                // The save returns the re-rendered table row. The assertion strips carriage
                // returns so that a single newline is expected between the quota cell and the
                // price cells.
                var row = site.Post("/Quota/SaveQuotaInfo", Site.Form("QuotaId", id, "InformationNum", product, "BasicQuota", "15", "AdultSellPrice", "1888", "ChildSellPrice", "888", "StorePrice", "2888"));
                Assert.Contains("<td>15</td>\n<td>1888.00</td><td>888.00</td><td>2888.00</td>", row.Replace("\r", ""));
                // The expected value relies on Site.Sql joining the columns of a row with a tab.
                Assert.Equal("15\t1888.00", Site.Sql("select BasicQuota, AdultSellPrice from HotQuota where QuotaId = " + id));

                // The index value picks the row element id in the returned fragment, here quota-2,
                // so the page can swap that row in place.
                row = site.Post("/Quota/UpdateQuotaIsLock", Site.Form("id", id, "value", "1", "index", "2"));
                Assert.Contains("id=\"quota-2\"", row);
                Assert.Contains("已锁定", row);
                Assert.Equal("1", Site.Sql("select IsLock from HotQuota where QuotaId = " + id));
                Assert.Contains("未锁定", site.Post("/Quota/UpdateQuotaIsLock", Site.Form("id", id, "value", "0", "index", "2")));

                // The batch delete removes 1 April and 30 March. The response still lists April
                // because 2 April remains, and the query that skips 31 March must then find only
                // the kept code.
                var deleted = QuotaCode(channel, "2030-04-01");
                var kept = QuotaCode(channel, "2030-04-02");
                var after = site.Post("/Quota/BathDeleteQuota", Pairs("InformationCode", product, "ChannelsCode", channel, "SelQuotas", deleted, "SelQuotas", QuotaCode(channel, "2030-03-30")));
                Assert.Contains("Month=2030-04\">2030-04<", after);
                Assert.Equal(kept, Site.Sql("select group_concat(QuotaCode) from HotQuota where ChannelsCode = '" + channel + "' and Dates <> '2030-03-31'"));
            }
        }

        [Fact]
        public void QuotaResourcesArePickedSavedCheckedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                var product = Product(1);
                var channel = AddChannel(site, product, 1);
                var hotel = Resource("酒店" + product, 1, 1);
                var ticket = Resource("门票" + product, 3, 2);
                var invalid = Resource("无效" + product, 3, 2, 3);

                // Names are filtered by the product code, which all three resource names contain.
                // The invalid resource, stored with IsValid 3, must not appear.
                var found = site.Get("/Quota/SearchResourcesList?IsValid=2&HotResources.ResourcesName=" + product + "&InformationCode=" + product + "&ChannelsCode=" + channel + "&SelResources=" + hotel);
                // Type 3 is shown with the ticket label and IsFixed 2 with the "no" label; the
                // hotel row below shows type 1 and IsFixed 1 as "yes".
                Assert.Contains("<td>" + ticket + "</td><td>门票" + product + "</td><td>门票</td><td>否</td>", found);
                Assert.DoesNotContain(invalid, found);
                Assert.Contains("name=\"SelResources\" value=\"" + ticket + "\"", found);
                var picked = site.Get("/Quota/SearchQuotaResources?InformationCode=" + product + "&ChannelsCode=" + channel + "&SelResources=" + hotel + "&SelResources=" + ticket);
                Assert.Contains("<td>" + hotel + "</td><td>酒店" + product + "</td><td>酒店</td><td>是</td>", picked);
                // The picked list counts both selected resources.
                Assert.Contains("共 2 条", picked);

                // The three expected answers pin the resource check for these inputs: True for
                // hotel plus ticket with Type 1, False for the same set with Type 3, and False for
                // the ticket alone with Type 0.
                Assert.Equal("True", site.Post("/Quota/CheckQuotaResource", Pairs("SelResources", hotel, "SelResources", ticket, "Type", "1")));
                Assert.Equal("False", site.Post("/Quota/CheckQuotaResource", Pairs("SelResources", hotel, "SelResources", ticket, "Type", "3")));
                Assert.Equal("False", site.Post("/Quota/CheckQuotaResource", Pairs("SelResources", ticket, "Type", "0")));

                AddQuotas(site, product, channel, "2030-05-01", "2030-05-02", hotel, ticket);
                var first = QuotaCode(channel, "2030-05-01");
                var second = QuotaCode(channel, "2030-05-02");
                var detail = site.Get("/Quota/SearchResourceByQuota?QuotaCode=" + first);
                Assert.Contains(hotel, detail);
                Assert.Contains(ticket, detail);

                // Removing a link answers Y, and repeating it answers N once nothing is left to
                // remove.
                Assert.Equal("Y", site.Post("/Quota/DeleteQuotaResource", Site.Form("QuotaCode", first, "ResourcesCode", hotel)));
                Assert.Equal("N", site.Post("/Quota/DeleteQuotaResource", Site.Form("QuotaCode", first, "ResourcesCode", hotel)));
                // With only the ticket still linked the check answers False, and re-adding the
                // hotel makes it True again.
                Assert.Equal("False", site.Post("/Quota/CheckQuotaResourceById", Site.Form("QuotaCode", first)));
                var again = site.Post("/Quota/SaveQuotaResource", Pairs("QuotaCode", first, "SelResources", hotel));
                Assert.Contains("库存资源：" + first, again);
                Assert.Equal("True", site.Post("/Quota/CheckQuotaResourceById", Site.Form("QuotaCode", first)));
                Assert.Contains("共 2 条", site.Get("/Quota/MSearchQuotaResources?QuotaCode=" + first));

                // The resource list for a batch is headed by the selected quota codes, joined with
                // a comma and a space.
                Assert.Contains("库存：" + first + ", " + second, site.Post("/Quota/GetAllResourceList", Pairs("IsValid", "2", "SelQuotas", first, "SelQuotas", second)));
                site.Post("/Quota/BathSaveQuotaResources", Pairs("SelQuotas", first, "SelQuotas", second, "SelResources", ticket));
                // The first quota had both hotel and ticket before this, so expecting only ticket
                // rows shows the batch save replaces each selected quota's resources rather than
                // adding to them. The assertion relies on rows being joined by newlines and on the
                // order by QuotaCode.
                Assert.Equal(first + "\t" + ticket + "\n" + second + "\t" + ticket,
                    Site.Sql("select QuotaCode, ResourcesCode from HotQuotaResources where QuotaCode in ('" + first + "', '" + second + "') order by QuotaCode"));
            }
        }

        [Fact]
        public void QuotaMarketingRulesAndTotalQuotaAreShown()
        {
            using (var site = Site.SignedIn())
            {
                var product = Product(1);
                var channel = AddChannel(site, product, 2);
                AddQuotas(site, product, channel, "2030-06-01", "2030-06-01");
                var quota = QuotaCode(channel, "2030-06-01");
                // The marketing row is seeded directly with rule type 2 and IsValid 0; the query
                // page shows that type by its label and the row as invalid.
                Site.Sql("insert into HotInformationMarketing (QuotaCode, RuleType, IsValid, CreateDate) values ('" + quota + "', 2, 0, now())");
                Assert.Contains("<td>多人同行（人）</td><td>无效</td>", site.Get("/Quota/SearchMarketingByQuota?QuotaCode=" + quota));

                // A product with no total quota yet opens the edit screen with 0.
                Assert.Contains("name=\"TolQuotaNum\" value=\"0\"", site.Get("/TolQuota/ModifyTolQuota?InformationNum=" + product));
                var page = site.Post("/TolQuota/SaveTolQuota", Site.Form("TolQuotaId", "0", "TolQuotaCode", "", "InformationNum", product, "TolQuotaNum", "300"));
                // The new total-quota code appears on the page in the element with id code; an
                // empty match means none was created.
                var code = Regex.Match(page, "id=\"code\">(ZKC\\d+)<").Groups[1].Value;
                Assert.NotEqual("", code);
                // The id is 0 again, but the existing code is passed. The single stored row and
                // the value of 250 show the save updates by code rather than inserting.
                site.Post("/TolQuota/SaveTolQuota", Site.Form("TolQuotaId", "0", "TolQuotaCode", code, "InformationNum", product, "TolQuotaNum", "250"));
                Assert.Contains("<span id=\"tolquota\">250</span>", site.Get("/TolQuota/DetailTolQuota?InformationNum=" + product));
                Assert.Equal("1", Site.Sql("select count(*) from HotTolQuota where InformationNum = '" + product + "'"));
            }
        }

        [Fact]
        public void BatchAddSkipsDatesThatHaveAQuotaAndTheDateCheckCountsFreeDays()
        {
            using (var site = Site.SignedIn())
            {
                var product = Product(1);
                var channel = AddChannel(site, product, 2);
                AddQuotas(site, product, channel, "2030-07-02", "2030-07-02");
                // The date check answers Y when the range holds at least one day without a quota:
                // the 1st and 3rd are free here. It answers N when every day is taken, and N for a
                // reversed range.
                Assert.Equal("Y", site.Post("/Quota/CheckIsValidQuota", Site.Form("QuotaModel.ChannelsCode", channel, "StartDate", "2030-07-01", "EndDate", "2030-07-03")));
                Assert.Equal("N", site.Post("/Quota/CheckIsValidQuota", Site.Form("QuotaModel.ChannelsCode", channel, "StartDate", "2030-07-02", "EndDate", "2030-07-02")));
                Assert.Equal("N", site.Post("/Quota/CheckIsValidQuota", Site.Form("QuotaModel.ChannelsCode", channel, "StartDate", "2030-07-03", "EndDate", "2030-07-01")));

                var kept = QuotaCode(channel, "2030-07-02");
                // Adding over the whole range fills only the free days: three rows in total, with
                // the quota code for the 2nd unchanged.
                AddQuotas(site, product, channel, "2030-07-01", "2030-07-03");
                Assert.Equal("3", Site.Sql("select count(*) from HotQuota where ChannelsCode = '" + channel + "'"));
                Assert.Equal(kept, QuotaCode(channel, "2030-07-02"));
                Assert.Equal(kept, site.Post("/Quota/SearchQuotaByChannelCode", Site.Form("ChannelsCode", channel, "InformationNum", product, "Dates", "2030-07-02")));
                // Looking up a date with no quota gives an empty string.
                Assert.Equal("", site.Post("/Quota/SearchQuotaByChannelCode", Site.Form("ChannelsCode", channel, "InformationNum", product, "Dates", "2030-07-04")));
            }
        }

        [Fact]
        public void ADateIsATeamOnlyWhenItsGroupHasATourNumberAndTheProductIsOnSale()
        {
            using (var site = Site.SignedIn())
            {
                // States 5 and 6 are expected to show dates as grouped, while state 1 shows none;
                // each pass sets up its own product and channel.
                foreach (var state in new[] { 5, 6, 1 })
                {
                    var product = Product(state);
                    var channel = AddChannel(site, product, 2);
                    AddQuotas(site, product, channel, "2030-08-01", "2030-08-03");
                    // Two group rows are keyed by the product code and a suffix. Only the first
                    // has a TramNum; the second is inserted with null.
                    Site.Sql("insert into TeamGroup (GroupCode, TramNum) values ('" + product + "_300802', 'T" + product + "'), ('" + product + "_300803', null)");
                    var query = "?InformationCode=" + product + "&ChannelsCode=" + channel + "&Month=2030-08";
                    foreach (var page in new[] { site.Get("/Quota/SearchQuotasByMonth" + query), site.Get("/Quota/SearchQuotaDetailByMonth" + query) })
                    {
                        // The month list and the month detail page must agree: one grouped marker
                        // for states 5 and 6, so the null-TramNum group never counts, and none for
                        // state 1.
                        Assert.Equal(state == 1 ? 0 : 1, Regex.Matches(page, "已成团").Count);
                        Assert.Contains("<td>2030-08-01</td>", page);
                    }
                    var id = Site.Sql("select QuotaId from HotQuota where ChannelsCode = '" + channel + "' and Dates = '2030-08-02'");
                    // The edit page for 2 August carries the grouped warning exactly when the
                    // month pages show the marker, which ties the group with a TramNum to that
                    // date.
                    Assert.Equal(state != 1, site.Get("/Quota/ModifyQuotaInfo?QuotaId=" + id + "&InformationNum=" + product).Contains("该日期已成团"));
                }
            }
        }
    }
}
