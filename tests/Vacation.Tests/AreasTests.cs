/*
 * Drives the area screens of the running site over HTTP as a signed-in user and checks foreign and
 * inland destinations end to end. Each test makes its own uniquely named areas, nations and
 * destinations through the CommArea actions. It then checks the returned HTML or Json fragments,
 * the name-validation answers and, where needed, the stored row itself. The helpers pull codes out
 * of Json by regex and count table rows, so every assertion depends on the exact markup and field
 * order the actions emit.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    public class AreasTests
    {

        /// <summary>The code of the item named name in a Json list of areas.</summary>
        private static string CodeOf(string json, string name)
        {
            // The pattern needs "Code" to come straight before "AreaName" in the Json. When no
            // item matches, Groups[1].Value is the empty string, and the tests use that to assert
            // that a name is absent.
            return Regex.Match(json, "\"Code\":\"(\\d+)\",\"AreaName\":\"" + Regex.Escape(name) + "\"").Groups[1].Value;
        }

        /// <summary>Adds an area and a nation in it through the Json actions; returns their codes.</summary>
        private static string[] AddAreaAndNation(Site site, string area, string nation)
        {
            // The nation is posted with the area's code as ParentCode, so the area must be added
            // first. An empty nation code means the nation's Json did not list it, and the
            // assertion stops the test before those codes are used.
            var areaCode = CodeOf(site.Post("/CommArea/AddForeignArea", Site.Form("value", area)), area);
            var nationCode = CodeOf(site.Post("/CommArea/AddForeignNation", Site.Form("ParentCode", areaCode, "Value", nation)), nation);
            Assert.NotEqual("", nationCode);
            return new[] { areaCode, nationCode };
        }

        private static int Rows(string list)
        {
            // Counts only rows that open with a td cell, so header rows written with th cells are
            // not counted.
            return Regex.Matches(list, "<tr><td>").Count;
        }

        [Fact]
        public void ForeignDestinationIsAddedWithItsPinyinUnderItsNationAndArea()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/CommArea/AddDestination", site.Get("/Home/Default"));
                var area = Site.Unique("欧洲");
                var codes = AddAreaAndNation(site, area, Site.Unique("法国"));
                // The new area must already be offered as an option on the destination form, with
                // its code as the value.
                Assert.Contains("<option value=\"" + codes[0] + "\">" + area + "</option>", site.Get("/CommArea/AddDestination"));
                Assert.Contains(codes[1], site.Post("/CommArea/GetForeignNation", Site.Form("code", codes[0])));

                var name = Site.Unique("巴黎");
                // The check answers "true" while the name is free and an empty body once it is
                // taken, as the second call after adding shows.
                Assert.Equal("true", site.Post("/CommArea/ProvingAreaName", Site.Form("value", name)));
                var list = site.Post("/CommArea/AddForeignDestination", Site.Form("ForeignDestination.AreaName", name, "ForeignNation.Code", codes[1]));
                // The expected pinyin is "bali" for the two given characters, followed unchanged
                // by whatever Site.Unique appended to them.
                var pinyin = "bali" + name.Substring(2);
                // Matches is used because the nation's unique name is only known to start with 法国.
                // The row order is name, pinyin, nation, area.
                Assert.Matches("<td>" + name + "</td><td>" + pinyin + "</td><td>法国\\w+</td><td>" + area + "</td>", list);
                Assert.Equal("", site.Post("/CommArea/ProvingAreaName", Site.Form("value", name)));
                // A foreign destination does not block the same name inland.
                Assert.Equal("true", site.Post("/CommArea/ProvingInlandAreaName", Site.Form("value", name)));
                // The pinyin is read straight from CommArea for the destination whose parent is
                // the new nation.
                Assert.Equal(pinyin, Site.Sql("select PinYin from CommArea where Type = 13 and ParentCode = '" + codes[1] + "'"));

                Assert.Contains(name, site.Post("/CommArea/QueryForeignName", Site.Form("value", pinyin)));
                Assert.DoesNotContain(name, site.Post("/CommArea/QueryInlandName", Site.Form("value", pinyin)));
            }
        }

        [Fact]
        public void InlandDestinationIsAddedUnderAProvinceOfItsArea()
        {
            using (var site = Site.SignedIn())
            {
                // These tests rely on the seeded region 000103 (华东), with province 浙江 at 000211
                // under it and 北京 not under it.
                Assert.Contains("<option value=\"000103\">华东</option>", site.Get("/CommArea/AddDestination"));
                var provinces = site.Post("/CommArea/GetInlandNation", Site.Form("code", "000103"));
                Assert.Equal("000211", CodeOf(provinces, "浙江"));
                Assert.Equal("", CodeOf(provinces, "北京"));

                var name = Site.Unique("杭州");
                Assert.Equal("true", site.Post("/CommArea/ProvingInlandAreaName", Site.Form("value", name)));
                var list = site.Post("/CommArea/AddInlandDestination", Site.Form("InlandDestination.AreaName", name, "InlandProvinceModel.Code", "000211"));
                Assert.Contains("<td>" + name + "</td><td>hangzhou" + name.Substring(2) + "</td><td>浙江</td><td>华东</td>", list);
                Assert.Equal("", site.Post("/CommArea/ProvingInlandAreaName", Site.Form("value", name)));
                // Type 2 filters by province and type 1 by region. The same name must be missing
                // under the other region 000101.
                Assert.Contains(name, site.Post("/CommArea/InlandFilterData", Site.Form("code", "000211", "type", "2")));
                Assert.Contains(name, site.Post("/CommArea/InlandFilterData", Site.Form("code", "000103", "type", "1")));
                Assert.DoesNotContain(name, site.Post("/CommArea/InlandFilterData", Site.Form("code", "000101", "type", "1")));
                Assert.Contains(name, site.Post("/CommArea/QueryInlandName", Site.Form("value", name)));
            }
        }

        [Fact]
        public void ForeignFilterAndPagingKeepToTheAreaOrNation()
        {
            using (var site = Site.SignedIn())
            {
                var codes = AddAreaAndNation(site, Site.Unique("亚洲"), Site.Unique("泰国"));
                var other = CodeOf(site.Post("/CommArea/AddForeignNation", Site.Form("ParentCode", codes[0], "Value", "老挝")), "老挝");
                // 11 destinations go under the first nation and 1 under a second nation of the
                // same area, so the area holds 12 in total.
                for (int i = 0; i < 11; i++)
                    site.Post("/CommArea/AddForeignDestination", Site.Form("ForeignDestination.AreaName", Site.Unique("普吉"), "ForeignNation.Code", codes[1]));
                site.Post("/CommArea/AddForeignDestination", Site.Form("ForeignDestination.AreaName", Site.Unique("万象"), "ForeignNation.Code", other));

                Assert.Contains("共 11 条", site.Post("/CommArea/ForeignFilterData", Site.Form("code", codes[1], "type", "2")));
                var byArea = site.Post("/CommArea/ForeignFilterData", Site.Form("code", codes[0], "type", "1"));
                Assert.Contains("共 12 条", byArea);
                // 12 are counted but only 10 rows are shown, so the first page holds 10.
                Assert.Equal(10, Rows(byArea));

                var page2 = site.Post("/CommArea/ForeignPaging", Site.Form("ForeignAreaModel.Code", codes[0], "ForeignNation.Code", codes[1], "PagedSetting.PagedIndex", "2"));
                // 11 items at 10 per page give 2 pages, with the last item alone on page 2.
                Assert.Contains("共 11 条，第 2/2 页", page2);
                Assert.Equal(1, Rows(page2));
                Assert.Contains("ForeignNation.Code=" + codes[1], page2);
                // The text "null" as nation code leaves only the area filter, so all 12 are
                // counted.
                Assert.Contains("共 12 条，第 2/2 页", site.Post("/CommArea/ForeignPaging", Site.Form("ForeignAreaModel.Code", codes[0], "ForeignNation.Code", "null", "PagedSetting.PagedIndex", "2")));
                // The test expects 万象, added under the other nation, on page 1 when the area code
                // is empty, even though codes[1] is sent as the nation.
                Assert.Contains("万象", site.Post("/CommArea/ForeignPaging", Site.Form("ForeignAreaModel.Code", "", "ForeignNation.Code", codes[1], "PagedSetting.PagedIndex", "1")));
            }
        }

        [Fact]
        public void DestinationScriptFileListsTheDestinations()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("三亚");
                site.Post("/CommArea/AddInlandDestination", Site.Form("InlandDestination.AreaName", name, "InlandProvinceModel.Code", "000221"));
                // A raw Send is used because this answer is Base64 text, not a page. The test
                // expects it to decode to a parseable date-time.
                var response = site.Send(new HttpRequestMessage(HttpMethod.Post, Site.BaseUrl + "/CommArea/CreateJavaScript"));
                var stamp = Encoding.UTF8.GetString(Convert.FromBase64String(response.Content.ReadAsStringAsync().Result));
                Assert.True(DateTime.TryParse(stamp, out _), stamp);
                var script = site.Get("/Scripts/Data/BackDestination.js");
                Assert.StartsWith("var BackDestination = {\"Foreign\":[", script);
                // The new destination must appear with its province 海南 and region 华南, looked up
                // from its parent code 000221.
                Assert.Contains("\"AreaName\":\"" + name + "\",\"Type\":14,\"ParentCode\":\"000221\",\"DistrictCode\":\"12\",\"PinYin\":\"sanya" + name.Substring(2) + "\",\"ParentName\":\"海南\",\"RegionName\":\"华南\"", script);
            }
        }
    }
}
