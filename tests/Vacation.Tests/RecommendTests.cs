/*
 * Drives the admin site over HTTP to check recommend blocks, hot topics and packaged products end
 * to end. Results are read back from the returned HTML with regular expressions and from the
 * database through Site.Sql. Each test signs in with its own Site and names its rows with
 * Site.Unique so runs don't collide. Products are seeded straight into HotInformation because no
 * screen here creates them. The helpers chain: AddBlock and AddProduct give codes that AddToBlock
 * combines, and Order and RowId parse the list page that AddToBlock and the move and delete posts
 * return, so each response feeds the next post.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// 推荐板块（HotRecommend）、热门主题（HotTopics、HotInformationTopics）、打包产品（MergeProduct）
    /// </summary>
    public class RecommendTests
    {

        /// <summary>产品由产品录入维护；这里直接写入产品表，返回产品编号</summary>
        private static string AddProduct(string name, string departcity)
        {
            // The code is returned so callers can find the product in pages; Order only picks up
            // cells holding P followed by eight lowercase hex digits, so a product only appears in
            // its result when its code has that shape.
            var code = Site.Unique("P");
            Site.Sql("insert into HotInformation (InformationCode, InformationName, Departcity) values ('" + code + "', '" + name + "', '" + departcity + "');");
            return code;
        }

        /// <summary>添加板块，返回板块编号</summary>
        private static string AddBlock(Site site, string name)
        {
            var list = site.Post("/HotRecommend/SaveHotRecommend", Site.Form("HotRecommendModuleModel.RecommendModuleName", name, "HotRecommendModuleModel.Remarks", "说明" + name));
            // The save answers with the block list page, and the code is the TJ cell directly
            // before the cell holding the name, so a unique name pins the match to the new row.
            // When nothing matches, Groups[1].Value is empty, so a failed save only shows up later
            // as an empty code.
            return Regex.Match(list, "<td>(TJ\\d+)</td>\\s*<td>" + name + "</td>").Groups[1].Value;
        }

        /// <summary>
        /// Returns the raw response: the block's product list for that city on success, or the bare
        /// text False when the product is already in the block. chkOp takes the product code
        /// followed by a pipe. The tests pass count as the number of products already in the block
        /// for that city (0, 1, 2) and expect the newest product on top.
        /// </summary>
        private static string AddToBlock(Site site, string block, string departcity, string product, int count)
        {
            return site.Post("/HotRecommend/SaveHotProductRecommend", Site.Form("chkOp", product + "|", "code", block, "departcityValue", departcity, "count", count.ToString()));
        }

        /// <summary>板块产品列表中的产品编号，自上而下</summary>
        private static string Order(string list)
        {
            // Joins the matched codes with commas in page order, top to bottom, so the result can
            // be compared with an expected order; a list with no products gives an empty string,
            // and block codes or names never match the pattern.
            return string.Join(",", Regex.Matches(list, "<td>(P[0-9a-f]{8})</td>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        private static string RowId(string list, string product)
        {
            // The tempered group (?:(?!</tr>)[\s\S])*? scans lazily from the product cell to the
            // first name="id" input without crossing the end of the row, so it returns that row's
            // id and never a neighbour's; the result is empty when the product is not listed.
            return Regex.Match(list, "<td>" + product + "</td>(?:(?!</tr>)[\\s\\S])*?name=\"id\" value=\"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void RecommendBlockIsAddedEditedAndDeletedWithItsProducts()
        {
            using (var site = Site.SignedIn())
            {
                // The home menu must link to the block search, and the modify page opened without
                // a code must show the empty add form.
                Assert.Contains("/HotRecommend/SearchHotRecommend", site.Get("/Home/Default"));
                Assert.Contains("HotRecommendModuleModel.RecommendModuleName", site.Get("/HotRecommend/ModifyHotRecommend"));
                var name = Site.Unique("板块");
                var code = AddBlock(site, name);
                // AddBlock posted the remark as 说明 plus the name, so finding it in the list shows
                // the remark was saved too.
                Assert.Contains("说明" + name, site.Get("/HotRecommend/SearchHotRecommend"));

                var edit = site.Get("/HotRecommend/ModifyHotRecommend?code=" + code);
                // The edit form carries the numeric RecommendModuleId; posting it back with the
                // code makes the next save an update of this block rather than a new one.
                var id = Regex.Match(edit, "RecommendModuleId\" value=\"(\\d+)\"").Groups[1].Value;
                Assert.Contains("value=\"" + name + "\"", edit);
                var renamed = Site.Unique("改名");
                var list = site.Post("/HotRecommend/SaveHotRecommend", Site.Form("HotRecommendModuleModel.RecommendModuleId", id, "HotRecommendModuleModel.RecommendModuleCode", code, "HotRecommendModuleModel.RecommendModuleName", renamed));
                // The update answers with the list, where the code cell and the new name cell are
                // separated by a single newline.
                Assert.Contains("<td>" + code + "</td>\n<td>" + renamed + "</td>", list);
                // A second session signs in with the seller account and tries to rename the block
                // back and delete it. The database check afterwards expects the new name, and the
                // block is still listed below, so neither post may take effect for that account.
                using (var seller = new Site())
                {
                    seller.Post("/User/Login", Site.Form("Logincode", "tyseller", "Password", "admin123"));
                    seller.Post("/HotRecommend/SaveHotRecommend", Site.Form("HotRecommendModuleModel.RecommendModuleId", id, "HotRecommendModuleModel.RecommendModuleCode", code, "HotRecommendModuleModel.RecommendModuleName", name));
                    seller.Post("/HotRecommend/DeteleHtRecommend", Site.Form("code", id, "hotCode", code));
                }
                Assert.Equal(renamed, Site.Sql("select RecommendModuleName from HotRecommendModule where RecommendModuleCode = '" + code + "'"));

                // The block gets a product first so that the delete below has product rows to
                // remove along with the block.
                AddToBlock(site, code, "SH", AddProduct(Site.Unique("产品"), "SH"), 0);
                // With an empty hotCode the delete leaves the block in the list; only the call
                // with both id and code removes it, and the zero count shows its rows in
                // HotProductRecommendModule went with it.
                Assert.Contains(code, site.Post("/HotRecommend/DeteleHtRecommend", Site.Form("code", id, "hotCode", "")));
                Assert.DoesNotContain(code, site.Post("/HotRecommend/DeteleHtRecommend", Site.Form("code", id, "hotCode", code)));
                Assert.Equal("0", Site.Sql("select count(*) from HotProductRecommendModule where RecommendModuleCode = '" + code + "'"));
            }
        }

        [Fact]
        public void ProductsAreFoundAndAddedToABlockForEachDepartureCity()
        {
            using (var site = Site.SignedIn())
            {
                var block = AddBlock(site, Site.Unique("板块"));
                var name = Site.Unique("上海游");
                var first = AddProduct(name + "甲", "SH");
                var second = AddProduct(name + "乙", "SH");
                // A third product with the same name but departure city BJ must stay out of every
                // SH result below.
                AddProduct(name + "丙", "BJ");

                var page = site.Get("/HotRecommend/SearchHotProductRecommend?code=" + block);
                Assert.Contains("<option value=\"SH\">上海</option>", page);
                // Opening a block without a search shows the city choices but no products table.
                Assert.DoesNotContain("id=\"products\"", page);

                var found = site.Post("/HotRecommend/Paging", Site.Form("HotRecommendModuleModel.RecommendModuleCode", block, "Info.Departcity", "SH", "Info.InformationName", name, "PagedSetting.PagedIndex", "1"));
                // Only the two SH products match, and the search lists them by code in ordinal
                // order, so a code P3… is expected before Pb….
                Assert.Equal(string.Join(",", new[] { first, second }.OrderBy(c => c, StringComparer.Ordinal)), Order(found));
                Assert.Contains("共 2 条", found);

                // Counts 0 then 1 give the block's current size; the second product lands above
                // the first, and the city cell shows 上海 for SH.
                Assert.Equal(first, Order(AddToBlock(site, block, "SH", first, 0)));
                var list = AddToBlock(site, block, "SH", second, 1);
                Assert.Equal(second + "," + first, Order(list));
                Assert.Contains("<td>上海</td>", list);
                // Adding a product that is already in the block answers False instead of the list.
                Assert.Equal("False", AddToBlock(site, block, "SH", first, 2));

                found = site.Post("/HotRecommend/Paging", Site.Form("HotRecommendModuleModel.RecommendModuleCode", block, "Info.Departcity", "SH", "Info.InformationName", name, "PagedSetting.PagedIndex", "1"));
                // In the search, products already in the block are marked 已在板块 and lose their
                // checkbox value, so they can't be picked twice.
                Assert.Contains("已在板块", found);
                Assert.DoesNotContain("value=\"" + first + "|\"", found);
                Assert.Equal(second + "," + first, Order(site.Get("/HotRecommend/SearchHotProductRecommend?code=" + block + "&departcityValue=SH")));
                // Block contents are kept per city: the same block read for BJ is empty because
                // nothing was added under BJ, and a search for GZ finds nothing even without a
                // page index.
                Assert.Equal("", Order(site.Get("/HotRecommend/SearchHotProductRecommend?code=" + block + "&departcityValue=BJ")));
                Assert.Equal("", Order(site.Post("/HotRecommend/Paging", Site.Form("HotRecommendModuleModel.RecommendModuleCode", block, "Info.Departcity", "GZ", "Info.InformationName", name))));
            }
        }

        [Fact]
        public void MovingSwapsNeighboursAndDeletingClosesTheGap()
        {
            using (var site = Site.SignedIn())
            {
                var block = AddBlock(site, Site.Unique("板块"));
                var a = AddProduct(Site.Unique("产品"), "SH");
                var b = AddProduct(Site.Unique("产品"), "SH");
                var c = AddProduct(Site.Unique("产品"), "SH");
                // Adding with counts 0, 1, 2 stacks the products as c, b, a from the top; the top
                // row sits at locationIndex 3 and the bottom one at 1, which the moves below and
                // the LocationIndex check after the delete rely on.
                AddToBlock(site, block, "SH", a, 0);
                AddToBlock(site, block, "SH", b, 1);
                var list = AddToBlock(site, block, "SH", c, 2);
                Assert.Equal(c + "," + b + "," + a, Order(list));

                // Moving c, the top row at index 3, down swaps it with its neighbour b, so c,b,a
                // becomes b,c,a. The move needs the row id from RowId together with the index and
                // the city.
                list = site.Post("/HotRecommend/MoveHotProductRecommend", Site.Form("recommendModuleCode", block, "locationIndex", "3", "judge", "down", "id", RowId(list, c), "departcityValue", "SH"));
                Assert.Equal(b + "," + c + "," + a, Order(list));
                // a is at the bottom with index 1; moving it up swaps it with c, giving b,a,c.
                list = site.Post("/HotRecommend/MoveHotProductRecommend", Site.Form("recommendModuleCode", block, "locationIndex", "1", "judge", "up", "id", RowId(list, a), "departcityValue", "SH"));
                Assert.Equal(b + "," + a + "," + c, Order(list));
                // 最上面的产品不能再上移
                list = site.Post("/HotRecommend/MoveHotProductRecommend", Site.Form("recommendModuleCode", block, "locationIndex", "3", "judge", "up", "id", RowId(list, b), "departcityValue", "SH"));
                Assert.Equal(b + "," + a + "," + c, Order(list));

                // Deleting b at index 3 leaves a and c. The database then holds LocationIndex 2
                // and 1, read highest first, and the list reports two products.
                list = site.Post("/HotRecommend/DeleteHotProductRecommend", Site.Form("id", RowId(list, b), "recommendModuleCode", block, "locationIndex", "3", "departcityValue", "SH"));
                Assert.Equal(a + "," + c, Order(list));
                Assert.Equal("2\n1", Site.Sql("select LocationIndex from HotProductRecommendModule where RecommendModuleCode = '" + block + "' order by LocationIndex desc"));
                Assert.Contains("共 2 个产品", list);
            }
        }

        [Fact]
        public void TopicIsAddedEditedSearchedAndSetValidOrInvalid()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/HotTopics/HotTopic", site.Get("/Home/Default"));
                Assert.Contains("HotTopic.TopicName", site.Get("/HotTopics/InitAddHotTopic"));
                var name = Site.Unique("主题");
                // CreateBy is posted as the empty GUID, but the database check right after expects
                // a different fixed id, so the server sets the creator itself.
                var page = site.Post("/HotTopics/AddHotTopic", Site.Form("HotTopic.TopicName", name, "HotTopic.Description", "说明", "HotTopic.IsAvlid", "1", "HotTopic.CreateBy", Guid.Empty.ToString()));
                Assert.Contains("添加成功。", page);
                var code = Regex.Match(page, "<td>(ZT\\d+)</td>\\s*<td>" + name + "</td>").Groups[1].Value;
                Assert.Equal("00000000-0000-0000-0000-0000000000a1", Site.Sql("select CreateBy from HotTopics where TopicCode = '" + code + "'"));

                Assert.Contains("value=\"" + name + "\"", site.Get("/HotTopics/EditByCode?code=" + code));
                // Without a code the edit address falls back to the topic list page.
                Assert.Contains("<h1>热门主题</h1>", site.Get("/HotTopics/EditByCode"));
                var renamed = Site.Unique("改名");
                page = site.Post("/HotTopics/UpdateHotTopic", Site.Form("HotTopic.TopicCode", code, "HotTopic.TopicName", renamed, "HotTopic.Description", "新说明", "HotTopic.IsAvlid", "1"));
                Assert.Contains("修改成功。", page);
                // IsAvlid 1 is listed as 有效.
                Assert.Contains("<td>" + renamed + "</td>\n<td>新说明</td>\n<td>有效</td>", page);

                // EditIsAvlid answers with the new state as bare text, not a page.
                Assert.Equal("无效", site.Post("/HotTopics/EditIsAvlid", Site.Form("code", code, "isAvlid", "0")));
                Assert.Equal("0", Site.Sql("select IsAvlid from HotTopics where TopicCode = '" + code + "'"));
                // In the list search IsAvlid 1 keeps only valid topics, while 3 matches both
                // states.
                Assert.DoesNotContain(code, site.Post("/HotTopics/QueryHotTopicList", Site.Form("HotTopic.TopicName", renamed, "HotTopic.IsAvlid", "1")));
                Assert.Contains(code, site.Post("/HotTopics/QueryHotTopicList", Site.Form("HotTopic.TopicName", renamed, "HotTopic.IsAvlid", "3")));
                // A value of 5 is not refused: it is stored as 1 and answered 有效.
                Assert.Equal("有效", site.Post("/HotTopics/EditIsAvlid", Site.Form("code", code, "isAvlid", "5")));
                Assert.Equal("1", Site.Sql("select IsAvlid from HotTopics where TopicCode = '" + code + "'"));
            }
        }

        [Fact]
        public void TopicListPagesByEightAndPagingKeepsTheConditions()
        {
            using (var site = Site.SignedIn())
            {
                var prefix = Site.Unique("分页主题");
                // Nine topics share a prefix, and only the first one (i = 0) is invalid.
                for (int i = 0; i < 9; i++)
                    site.Post("/HotTopics/AddHotTopic", Site.Form("HotTopic.TopicName", prefix + i, "HotTopic.IsAvlid", i == 0 ? "0" : "1"));
                var list = site.Post("/HotTopics/QueryHotTopicList", Site.Form("HotTopic.TopicName", prefix, "HotTopic.IsAvlid", "3"));
                // Pages hold eight rows, so nine matches make two pages, 8 rows and then 1. The
                // paging links carry IsAvlid=3 so the next page searches the same way.
                Assert.Contains("共 9 条，第 1/2 页", list);
                Assert.Contains("HotTopic.IsAvlid=3", list);
                var second = site.Get("/HotTopics/Paging?PagedSetting.PagedIndex=2&HotTopic.TopicName=" + prefix + "&HotTopic.IsAvlid=3");
                // The single row on page 2 is expected to be the first topic added.
                Assert.Contains("<td>" + prefix + "0</td>", second);
                Assert.Contains("第 2/2 页", second);
                // Searching invalid topics only (IsAvlid=0) finds just that one topic.
                Assert.Contains("共 1 条", site.Get("/HotTopics/Paging?PagedSetting.PagedIndex=1&HotTopic.TopicName=" + prefix + "&HotTopic.IsAvlid=0"));
                // The plain list page links with IsAvlid=3, so by default it covers both states.
                Assert.Contains("HotTopic.IsAvlid=3\">", site.Get("/HotTopics/HotTopic"));
            }
        }

        [Fact]
        public void ProductsAreLinkedToATopicOnceAndLeaveTheSearch()
        {
            using (var site = Site.SignedIn())
            {
                var topicName = Site.Unique("主题");
                var code = Regex.Match(site.Post("/HotTopics/AddHotTopic", Site.Form("HotTopic.TopicName", topicName, "HotTopic.IsAvlid", "1")), "<td>(ZT\\d+)</td>\\s*<td>" + topicName + "</td>").Groups[1].Value;
                var name = Site.Unique("海岛");
                var a = AddProduct(name + "甲", "BJ");
                var b = AddProduct(name + "乙", "SH");

                // The link screen is opened with the topic code and keeps it in a hidden
                // PtModel.TopicsCode field; without a code it falls back to the topic list.
                var page = site.Get("/HotInformationTopics/InitHotInformationTopic?code=" + code);
                Assert.Contains("主题关联产品：" + topicName, page);
                Assert.Contains("name=\"PtModel.TopicsCode\" value=\"" + code + "\"", page);
                Assert.Contains("<h1>热门主题</h1>", site.Get("/HotInformationTopics/InitHotInformationTopic"));

                var found = site.Post("/HotInformationTopics/QueryProduct", Site.Form("PtModel.TopicsCode", code, "Info.InformationName", name));
                // Before any link is made, the search finds both products, ordered by code.
                Assert.Equal(string.Join(",", new[] { a, b }.OrderBy(c => c, StringComparer.Ordinal)), Order(found));
                // Related takes codes each followed by $ and answers ok; a is sent twice, yet the
                // count check expects one link row. Without codes it answers an empty string. The
                // link's creator is expected to be the same id the topic test found in CreateBy.
                Assert.Equal("ok", site.Post("/HotInformationTopics/Related", Site.Form("code", a + "$" + a + "$", "topicsCode", code)));
                Assert.Equal("", site.Post("/HotInformationTopics/Related", Site.Form("topicsCode", code)));
                Assert.Equal("1", Site.Sql("select count(*) from HotInformationTopics where TopicsCode = '" + code + "' and Creadeby = '00000000-0000-0000-0000-0000000000a1'"));

                // The link screen then lists a with its name and its city by name, 北京 for BJ.
                Assert.Contains("<td>" + a + "</td><td>" + name + "甲</td><td>北京</td>", site.Get("/HotInformationTopics/InitHotInformationTopic?code=" + code));
                // Linked products leave the search, so paging the same search now returns only b.
                Assert.Equal(b, Order(site.Get("/HotInformationTopics/Paging?PagedSetting.PagedIndex=1&PtModel.TopicsCode=" + code + "&Info.InformationName=" + name)));
            }
        }

        [Fact]
        public void PackagedProductIsAddedEditedSearchedAndSetValidOrInvalid()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/MergeProduct/SearchMergeProduct", site.Get("/Home/Default"));
                Assert.Contains("name=\"InformationCodes\"", site.Get("/MergeProduct/AddMergeProduct"));
                var name = Site.Unique("打包");
                // Saving without MergeProCode adds a packaged product and answers with the list
                // page; InformationCodes is a comma-separated list of product codes.
                var list = site.Post("/MergeProduct/SaveMergeProduct", Site.Form("MergeProName", name, "Departcity", "SH", "InformationCodes", "P1,P2", "Description", "<b>含接送</b>", "IsValid", "1"));
                Assert.Contains("<h1>打包产品</h1>", list);
                // The save response doesn't show the new code, so it is looked up by name with
                // IsValid 3, which covers both states.
                var code = Regex.Match(site.Get("/MergeProduct/SearchMergeProduct?HotMergeProduct.MergeProName=" + name + "&HotMergeProduct.IsValid=3"), "<td>(DB\\d+)</td>\\s*<td>" + name + "</td>").Groups[1].Value;
                // The description is stored with its HTML tags, and the edit form shows it
                // encoded.
                Assert.Equal("<b>含接送</b>", Site.Sql("select Description from HotMergeProduct where MergeProCode = '" + code + "'"));

                var edit = site.Get("/MergeProduct/EditMergeProduct?ProCode=" + code);
                // The edit form preselects the saved departure city.
                Assert.Contains("<option value=\"SH\" selected=\"selected\">上海</option>", edit);
                Assert.Contains("&lt;b&gt;含接送&lt;/b&gt;", edit);
                // Posting again with MergeProCode updates that product: city HZ, codes P3, empty
                // description.
                site.Post("/MergeProduct/SaveMergeProduct", Site.Form("MergeProCode", code, "MergeProName", name, "Departcity", "HZ", "InformationCodes", "P3", "Description", "", "IsValid", "1"));
                var found = site.Get("/MergeProduct/SearchMergeProduct?HotMergeProduct.MergeProName=" + name + "&HotMergeProduct.Departcity=HZ&HotMergeProduct.IsValid=1");
                // The list shows the city by name, 杭州 for HZ, the codes as given, and IsValid 1 as
                // 有效.
                Assert.Contains("<td>" + name + "</td>\n<td>杭州</td>\n<td>P3</td>\n<td>有效</td>", found);

                var id = Regex.Match(found, "name=\"id\" value=\"(\\d+)\"").Groups[1].Value;
                // UpdateIsAvlid works on the row id read from the list, not on the code.
                site.Post("/MergeProduct/UpdateIsAvlid", Site.Form("id", id, "isValid", "0"));
                Assert.DoesNotContain(code, site.Get("/MergeProduct/SearchMergeProduct?HotMergeProduct.MergeProName=" + name + "&HotMergeProduct.IsValid=1"));
                // An Ajax request gets only the list part, without the page layout and its h1
                // heading.
                var partial = site.Ajax("/MergeProduct/SearchMergeProduct?HotMergeProduct.MergeProName=" + name + "&HotMergeProduct.IsValid=0");
                Assert.Contains("<td>无效</td>", partial);
                Assert.DoesNotContain("<h1>", partial);
                // After the move to HZ, a search for SH finds nothing even across both states.
                Assert.DoesNotContain(code, site.Get("/MergeProduct/SearchMergeProduct?HotMergeProduct.MergeProName=" + name + "&HotMergeProduct.Departcity=SH&HotMergeProduct.IsValid=3"));
            }
        }

        [Fact]
        public void PackagedProductThatCannotBeStoredGoesToTheErrorPage()
        {
            using (var site = Site.SignedIn())
            {
                // MergeProName is missing, so the product can't be stored and the site answers
                // with its error page instead of the list.
                Assert.Contains("系统出现错误", site.Post("/MergeProduct/SaveMergeProduct", Site.Form("Departcity", "SH", "IsValid", "1")));
            }
        }
    }
}
