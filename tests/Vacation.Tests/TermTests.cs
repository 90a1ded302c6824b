/*
 * Integration tests for the term (tag) module of a signed-in site. They create tag objects and
 * taxonomies, relate comma-separated terms to product codes, and edit or delete terms, taxonomies,
 * objects and library words. Each step is checked against the JSON or HTML the endpoints return,
 * and where no endpoint exposes a value, against a direct SQL query. Names come from Site.Unique,
 * so the tests leave the database in place and filter every list by their own names. The last test
 * adds a product row and polls a background task until the segmenter has filled the word library.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// Every test opens its own signed-in Site and builds its own object and taxonomy through the
    /// shared helpers, so the tests do not depend on each other's data or order.
    /// </summary>
    public class TermTests
    {

        /// <summary>Adds a tag object and a taxonomy of it; returns the object id and the taxonomy id.</summary>
        private static string[] AddObjAndTaxonomy(Site site, string code, string name)
        {
            // The object is created, then looked up by its unique name, because AddObj does not
            // return the new id.
            var objName = Site.Unique("产品");
            Assert.Equal("0000", site.Post("/Term/AddObj", Site.Form("ObjName", objName, "ObjRemark", "度假产品")));
            // Takes the first ObjId in the list. The unique name should keep this the only match.
            var objId = Regex.Match(site.Post("/Term/GetTermObjList", Site.Form("ObjName", objName)), "\"ObjId\":(\\d+)").Groups[1].Value;
            Assert.Equal("0000", site.Post("/Term/AddTaxonomy", Site.Form("Taxonomy", code, "TaxonomyName", name, "ParentObj", objId, "ParentId", "0")));
            // The detail JSON may hold several taxonomies of the object, so the pattern pins the
            // code right after the id. It relies on the TaxonomyId field being serialized directly
            // before Taxonomy.
            var taxonomyId = Regex.Match(site.Post("/Term/GetTaxonomyDetail", Site.Form("ParentObj", objId)), "\"TaxonomyId\":(\\d+),\"Taxonomy\":\"" + code + "\"").Groups[1].Value;
            Assert.NotEqual("", taxonomyId);
            return new[] { objId, taxonomyId };
        }

        /// <summary>
        /// Finds the id of a named term in a JSON list, assuming TermId is serialized directly
        /// before TermName. The name is escaped so regex characters in it match literally. It
        /// returns an empty string when the term is absent.
        /// </summary>
        private static string TermIdOf(string json, string name)
        {
            return Regex.Match(json, "\"TermId\":(\\d+),\"TermName\":\"" + Regex.Escape(name) + "\"").Groups[1].Value;
        }

        /// <summary>
        /// Covers relating terms, listing them per object, offering unrelated terms for another
        /// object, and removing relations by term id.
        /// </summary>
        [Fact]
        public void TagsAreRelatedToAnObjectListedAndRemoved()
        {
            using (var site = Site.SignedIn())
            {
                // The signed-in home page must link all four term management pages.
                var menu = site.Get("/Home/Default");
                foreach (var url in new[] { "/Term/TermManage", "/Term/TermTaxonomy", "/Term/TermObj", "/Term/TermWord" })
                    Assert.Contains(url, menu);
                var code = Site.Unique("theme");
                var ids = AddObjAndTaxonomy(site, code, Site.Unique("主题"));
                var product = Site.Unique("P");
                // The tag editor accepts any product code and shows it in its heading.
                Assert.Contains("<h1>对象标签：" + product + "</h1>", site.Get("/Term/TagEdit?code=" + product));

                // One call relates three new terms given as a comma list.
                Assert.Equal("0000", site.Post("/Term/RelateTerm", Site.Form("objectId", product, "taxonomy", code, "termList", "海岛,亲子,蜜月")));
                var all = site.Post("/Term/GetObjectTermAll", Site.Form("ObjectId", product));
                // The terms are expected in list order, with TermSeq 1, 2 and 3. The slug is the
                // lowercase percent-escaped form of the name, and each term carries the taxonomy
                // code.
                Assert.Matches("\"TermName\":\"海岛\",\"TermSlug\":\"%e6%b5%b7%e5%b2%9b\".*\"Taxonomy\":\"" + code + "\".*\"TermSeq\":1.*\"TermName\":\"亲子\".*\"TermSeq\":2.*\"TermName\":\"蜜月\".*\"TermSeq\":3", all);
                // Relations store the object id of the taxonomy they came through, and every row
                // for this product shares it.
                Assert.Equal(ids[0], Site.Sql("select distinct ParentObj from CommObjTerm where ObjectId = '" + product + "'"));
                // GetTermList offers only terms of the taxonomy not yet related to the object.
                // This product already holds all three, so the list is empty.
                Assert.Equal("[]", site.Post("/Term/GetTermList", Site.Form("ObjectId", product, "Taxonomy", code)));

                var other = Site.Unique("P");
                // A second product relates the same name again, to show that an existing term is
                // reused.
                Assert.Equal("0000", site.Post("/Term/RelateTerm", Site.Form("objectId", other, "taxonomy", code, "termList", "蜜月")));
                // For the second product, 海岛 is still offered and the already-related 蜜月 is not.
                var free = site.Post("/Term/GetTermList", Site.Form("ObjectId", other, "Taxonomy", code));
                Assert.Contains("海岛", free);
                Assert.DoesNotContain("蜜月", free);
                // The taxonomy still has three terms, so relating 蜜月 a second time made no
                // duplicate.
                Assert.Contains("\"Total\":3", site.Post("/Term/GetTaxonomyTermForPage", Site.Form("TaxonomyId", ids[1])));

                // Ids are taken from the earlier listing and joined as the comma list DeleteTerm
                // expects.
                var removed = TermIdOf(all, "海岛") + "," + TermIdOf(all, "亲子");
                // Only the listed relations of this product go. The third term stays related.
                Assert.Equal("0000", site.Post("/Term/DeleteTerm", Site.Form("objectId", product, "idList", removed, "ParentObj", ids[0])));
                all = site.Post("/Term/GetObjectTermAll", Site.Form("ObjectId", product));
                Assert.DoesNotContain("海岛", all);
                Assert.Contains("蜜月", all);
            }
        }

        /// <summary>
        /// Covers failing and duplicate input: an unknown taxonomy code, and a taxonomy whose code
        /// or name already exists.
        /// </summary>
        [Fact]
        public void RelatingToAnUnknownTaxonomyFailsAndATaxonomyIsAddedOnce()
        {
            using (var site = Site.SignedIn())
            {
                // The code is unique, so no such taxonomy exists and the relation must be refused
                // with the failure text.
                Assert.Equal("操作失败", site.Post("/Term/RelateTerm", Site.Form("objectId", "P1", "taxonomy", Site.Unique("none"), "termList", "海岛")));
                var code = Site.Unique("city");
                var name = Site.Unique("城市");
                AddObjAndTaxonomy(site, code, name);
                // A repeated code is rejected even with a new name.
                Assert.Equal("分类已存在", site.Post("/Term/AddTaxonomy", Site.Form("Taxonomy", code, "TaxonomyName", Site.Unique("城市"))));
                // A repeated name is rejected even with a new code.
                Assert.Equal("分类已存在", site.Post("/Term/AddTaxonomy", Site.Form("Taxonomy", Site.Unique("city"), "TaxonomyName", name)));
                // The database check confirms that only the first add wrote a row.
                Assert.Equal("1", Site.Sql("select count(*) from CommTermTaxonomy where Taxonomy = '" + code + "' or TaxonomyName = '" + name + "'"));
            }
        }

        /// <summary>
        /// Covers renaming a term, its paged listing and slug, and switching it off so it is no
        /// longer offered.
        /// </summary>
        [Fact]
        public void TermsAreRenamedAndAnInvalidTermIsNotOffered()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("<h1>标签管理</h1>", site.Get("/Term/TermManage"));
                var code = Site.Unique("theme");
                AddObjAndTaxonomy(site, code, Site.Unique("主题"));
                var term = Site.Unique("海岛");
                // A fresh product and a unique term make the term the only one in the new
                // taxonomy.
                site.Post("/Term/RelateTerm", Site.Form("objectId", Site.Unique("P"), "taxonomy", code, "termList", term));
                // The id is read from the paged term list filtered by name.
                var id = TermIdOf(site.Post("/Term/GetTermForPage", Site.Form("TermName", term)), term);
                // The edit page fills its input with the name passed in the query.
                Assert.Contains("value=\"" + term + "\"", site.Get("/Term/TermEdit?TermId=" + id + "&TermName=" + term));

                var renamed = Site.Unique("亲子");
                Assert.Equal("0000", site.Post("/Term/EditTerm", Site.Form("TermId", id, "TermName", renamed)));
                // Paging parameters are passed as PagedSetting fields. The filter by the unique
                // new name should leave exactly one hit.
                var page = site.Post("/Term/GetTermForPage", Site.Form("TermName", renamed, "PagedSetting.PagedIndex", "1", "PagedSetting.PagedSize", "5"));
                Assert.Contains("\"Total\":1", page);
                // The rename also recomputes the slug: Uri.EscapeDataString of the new name,
                // lowercased.
                Assert.Contains("\"TermSlug\":\"" + Uri.EscapeDataString(renamed).ToLowerInvariant() + "\"", page);
                // P0 is a code with no relations, so every valid term of the taxonomy is offered,
                // including the renamed one.
                Assert.Contains(renamed, site.Post("/Term/GetTermList", Site.Form("ObjectId", "P0", "Taxonomy", code)));

                Assert.Contains("<h1>编辑分类下的标签</h1>", site.Get("/Term/TaxonomyTermEdit?TermId=" + id + "&TermName=" + renamed));
                // With IsValid set to 0 the only term of the taxonomy is no longer offered, so the
                // next list is empty.
                Assert.Equal("0000", site.Post("/Term/SetTermValid", Site.Form("TermId", id, "IsValid", "0")));
                Assert.Equal("[]", site.Post("/Term/GetTermList", Site.Form("ObjectId", "P0", "Taxonomy", code)));
            }
        }

        /// <summary>
        /// Covers editing a taxonomy's name and description, setting its parent, and deleting it
        /// together with its terms and relations.
        /// </summary>
        [Fact]
        public void TaxonomiesAreEditedNestedAndDeletedWithTheirTags()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("<h1>标签分类</h1>", site.Get("/Term/TermTaxonomy"));
                var parentCode = Site.Unique("line");
                var code = Site.Unique("theme");
                // Two taxonomies, each with its own object. The first only serves as the parent.
                var parent = AddObjAndTaxonomy(site, parentCode, Site.Unique("线路"));
                var child = AddObjAndTaxonomy(site, code, Site.Unique("主题"));
                var name = Site.Unique("改名");
                Assert.Equal("0000", site.Post("/Term/EditTaxonomy", Site.Form("TaxonomyId", child[1], "TaxonomyName", name, "Description", "说明")));
                // idList is a comma list, so several taxonomies could be moved at once. Here one
                // is moved, and parentId takes the parent's taxonomy id.
                Assert.Equal("0000", site.Post("/Term/SetTaxonomyParent", Site.Form("idList", child[1], "parentId", parent[1])));
                var list = site.Post("/Term/GetTaxonomyForPage", Site.Form("TaxonomyName", name));
                // The check relies on the field order Taxonomy, TaxonomyName, Description,
                // ParentId in the paged JSON.
                Assert.Contains("\"Taxonomy\":\"" + code + "\",\"TaxonomyName\":\"" + name + "\",\"Description\":\"说明\",\"ParentId\":" + parent[1], list);
                Assert.Contains("\"Total\":1", list);

                var product = Site.Unique("P");
                // A relation is added so the deletion can be seen to cascade to it.
                site.Post("/Term/RelateTerm", Site.Form("objectId", product, "taxonomy", code, "termList", "海岛"));
                Assert.Equal("0000", site.Post("/Term/DeleteTaxonomy", Site.Form("TaxonomyId", child[1])));
                Assert.Contains("\"Total\":0", site.Post("/Term/GetTaxonomyForPage", Site.Form("TaxonomyName", name)));
                // The product's only relation came through the deleted taxonomy, so it has none
                // left.
                Assert.Equal("[]", site.Post("/Term/GetObjectTermAll", Site.Form("ObjectId", product)));
                // The terms of the taxonomy were deleted as well, not just detached.
                Assert.Equal("0", Site.Sql("select count(*) from CommTerm where TaxonomyId = " + child[1]));
            }
        }

        /// <summary>
        /// Covers creating, renaming and deleting a tag object, looked up by name each time.
        /// </summary>
        [Fact]
        public void TagObjectsAreEditedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("<h1>标签对象</h1>", site.Get("/Term/TermObj"));
                var name = Site.Unique("专题");
                site.Post("/Term/AddObj", Site.Form("ObjName", name, "ObjRemark", "专题页"));
                var id = Regex.Match(site.Post("/Term/GetTermObjList", Site.Form("ObjName", name)), "\"ObjId\":(\\d+)").Groups[1].Value;
                var renamed = Site.Unique("线路");
                Assert.Equal("0000", site.Post("/Term/EditObj", Site.Form("ObjId", id, "ObjName", renamed, "ObjRemark", "改")));
                // The exact JSON shows that the filter by the new name matches only this object,
                // and that both name and remark changed.
                Assert.Equal("[{\"ObjId\":" + id + ",\"ObjName\":\"" + renamed + "\",\"ObjRemark\":\"改\"}]", site.Post("/Term/GetTermObjList", Site.Form("ObjName", renamed)));
                Assert.Equal("0000", site.Post("/Term/DeleteObj", Site.Form("ObjId", id)));
                // After deletion the name filter finds nothing.
                Assert.Equal("[]", site.Post("/Term/GetTermObjList", Site.Form("ObjName", renamed)));
            }
        }

        /// <summary>
        /// Covers the word library: listing categories, paging by category or by word, and deleting
        /// by id.
        /// </summary>
        [Fact]
        public void WordLibraryListsByCategoryAndDeletes()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("<h1>分词词库</h1>", site.Get("/Term/TermWord"));
                var category = Site.Unique("地名");
                var word = Site.Unique("三亚");
                // Words are inserted straight into the table, two of them in one unique category,
                // so the category totals are known.
                Site.Sql("insert into CommTermWord (Word, WordCategory) values ('" + word + "', '" + category + "'), ('" + Site.Unique("海口") + "', '" + category + "')");
                // GetWordCategory takes no fields, so an empty form is posted.
                Assert.Contains("\"WordCategory\":\"" + category + "\"", site.Post("/Term/GetWordCategory", Site.Form()));
                Assert.Contains("\"Total\":2", site.Post("/Term/GetWordForPage", Site.Form("WordCategory", category)));
                var page = site.Post("/Term/GetWordForPage", Site.Form("Word", word));
                // The id is read with a pattern that relies on WordId being serialized directly
                // before Word.
                var id = Regex.Match(page, "\"WordId\":(\\d+),\"Word\":\"" + word + "\"").Groups[1].Value;
                Assert.Equal("0000", site.Post("/Term/DeleteWord", Site.Form("WordId", id)));
                // The category total drops from 2 to 1 after one delete.
                Assert.Contains("\"Total\":1", site.Post("/Term/GetWordForPage", Site.Form("WordCategory", category)));
                Assert.Contains("\"Total\":0", site.Post("/Term/GetWordForPage", Site.Form("Word", word)));
            }
        }

        /// <summary>
        /// Covers the asynchronous tagging task: it segments a product's name and features and
        /// stores new words in the library.
        /// </summary>
        [Fact]
        public void TagTaskIsFinishedByTheSegmenterWithTheProductsWordsInTheLibrary()
        {
            using (var site = Site.SignedIn())
            {
                var product = Site.Unique("CP");
                // The two words are deleted first so that the task must add them again. The
                // product row is written directly, with its features held as HTML.
                Site.Sql("delete from CommTermWord where Word in ('蜈支洲岛', '南山寺');"
                    + "insert into HotInformation (InformationCode, InformationName, Features) values ('" + product + "', '三亚蜈支洲岛五日游', '<p>游览南山寺</p>')");
                // ObjTagId is passed as given. The reply is a task tag used for polling.
                var tag = site.Post("/Term/AddTermTask", Site.Form("ObjectId", product, "ObjTagId", "6"));
                // The tag must be 36 lowercase hex digits and hyphens, the form of a formatted
                // GUID.
                Assert.Matches("^[0-9a-f-]{36}$", tag);
                // Polls while the reply is "0": at most 60 tries, 500 ms apart, which is about 30
                // seconds before the assertion below decides.
                for (int i = 0; i < 60 && site.Post("/Term/IsTermTaskFinish", Site.Form("TaskTag", tag)) == "0"; i++)
                    System.Threading.Thread.Sleep(500);
                Assert.Equal("1", site.Post("/Term/IsTermTaskFinish", Site.Form("TaskTag", tag)));
                // The word from the product name is expected under one category, and the word from
                // the features text under another.
                Assert.Contains("\"Word\":\"蜈支洲岛\",\"WordCategory\":\"名词\"", site.Post("/Term/GetWordForPage", Site.Form("Word", "蜈支洲岛")));
                Assert.Contains("\"Word\":\"南山寺\",\"WordCategory\":\"地名\"", site.Post("/Term/GetWordForPage", Site.Form("Word", "南山寺")));
            }
        }
    }
}
