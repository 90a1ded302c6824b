/*
 * Checks the resource screens, the supplier pop-ups that add and edit resources, the where-used
 * drill-down from a resource to its products, channels, months and quotas, and the tour leader
 * screens, all over HTTP with a signed-in Site. Each test makes its own supplier through the
 * supplier screen and its own resources with AddResource, which posts the add form and reads the
 * new code and row id back from a search. ResourceFields supplies one set of form pairs that the
 * edit posts reuse by index. Where no screen creates the data, rows are inserted straight into the
 * database with Site.Sql.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    public class ResourcesTests
    {

        /// <summary>
        /// The add answers with the supplier page, whose element with id code holds the new GYS
        /// code; the result is empty if that element is missing.
        /// </summary>
        private static string AddSupplier(Site site, string name)
        {
            var page = site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", name, "Supplier.SupplierType", "1"));
            return Regex.Match(page, "id=\"code\">(GYS\\d+)<").Groups[1].Value;
        }

        /// <summary>
        /// Returns flat name, value pairs for Site.Form: even indexes are field names, odd ones
        /// their values, so callers override by index, e.g. 5 is the resource type and 13 the
        /// ReservePrice. ReservePrice has three decimals so the list's rounding can be checked.
        /// </summary>
        private static string[] ResourceFields(string supplier, string name, string isFixed)
        {
            return new[] { "HotResources.Supplier", supplier, "HotResources.ResourcesName", name, "HotResources.ResourcesType", "1", "HotResources.IsFixed", isFixed,
                "HotResources.CurrencyType", "2", "HotResources.Exchange_rate", "6.8", "HotResources.ReservePrice", "500.555", "HotResources.ChildrenPrice", "300" };
        }

        /// <summary>Adds a resource through the add screen and returns its code and id from the search list.</summary>
        private static string[] AddResource(Site site, string supplier, string name, string isFixed = "2")
        {
            site.Post("/Resource/AddResource", Site.Form(ResourceFields(supplier, name, isFixed)));
            var list = Search(site, name, "0");
            // The search uses IsFixed 0, which lists fixed and non-fixed alike, so the resource is
            // found whatever isFixed it got. The code is the first ZY cell and the id comes from
            // the row's delete link; both are empty if no row is shown.
            return new[] { Regex.Match(list, "<td>(ZY\\d+)</td>").Groups[1].Value, Regex.Match(list, "/Resource/Delete/(\\d+)").Groups[1].Value };
        }

        private static string Search(Site site, string name, string isFixed)
        {
            // ResourcesType 0 still finds resources added with type 1, so only the name and
            // IsFixed narrow the list: 0 lists both, 1 fixed only, 2 non-fixed only.
            return site.Post("/Resource/SearchResources", Site.Form("HotResources.ResourcesName", name, "HotResources.ResourcesType", "0", "HotResources.IsFixed", isFixed));
        }

        [Fact]
        public void ResourceIsAddedEditedDisabledAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/Resource/RefreshSearch", site.Get("/Home/Default"));
                var supplierName = Site.Unique("供应商");
                var supplier = AddSupplier(site, supplierName);
                var name = Site.Unique("酒店");
                var added = AddResource(site, supplier, name);
                var list = Search(site, name, "0");
                Assert.Contains(supplierName, list);
                // CurrencyType 2 is listed as 美元, ReservePrice 500.555 as 500.56 (rounded to two
                // places), and a new resource as 启用.
                Assert.Contains("<td>美元</td>", list);
                Assert.Contains("<td>500.56</td>", list);
                Assert.Contains("<td>启用</td>", list);

                var edit = site.Get("/Resource/ModifyResource?Rescode=" + added[0]);
                Assert.Contains("value=\"" + name + "\"", edit);
                // The edit form shows ChildrenPrice 300 with two decimals.
                Assert.Contains("value=\"300.00\"", edit);
                var fields = ResourceFields(supplier, name + "改", "1");
                // The update sends type 3, currency 1, rate 1 and ReservePrice 88 and leaves out
                // ChildrenPrice, which the database check then expects as 0.00; sending the
                // resource code makes this an update.
                site.Post("/Resource/SaveResource", Site.Form(fields[0], fields[1], fields[2], fields[3], fields[4], "3", fields[6], fields[7], fields[8], "1", fields[10], "1", fields[12], "88", "HotResources.ResourcesCode", added[0]));
                Assert.Equal(name + "改\t3\t1\t1\t88.00\t0.00", Site.Sql("select ResourcesName, ResourcesType, IsFixed, CurrencyType, ReservePrice, ChildrenPrice from HotResources where ResourcesCode = '" + added[0] + "'"));

                // isValid 3 goes in the query string with an empty form; the list it answers with
                // shows the resource as 禁用.
                Assert.Contains("<td>禁用</td>", site.Post("/Resource/UpdateIsAvlid?id=" + added[1] + "&isValid=3", Site.Form()));
                Assert.Equal("3", Site.Sql("select IsValid from HotResources where ResourcesCode = '" + added[0] + "'"));

                // A GET to the delete address leaves the row in place. The delete only happens on
                // a POST carrying the anti-forgery token read from the hidden
                // __RequestVerificationToken field of a search page.
                site.Get("/Resource/Delete/" + added[1]);
                Assert.Equal("1", Site.Sql("select count(*) from HotResources where ResourcesCode = '" + added[0] + "'"));
                var token = Regex.Match(Search(site, name, "0"), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
                site.Post("/Resource/Delete?id=" + added[1], Site.Form("__RequestVerificationToken", token));
                Assert.DoesNotContain(added[0], Search(site, name, "0"));
                Assert.Equal("0", Site.Sql("select count(*) from HotResources where ResourcesCode = '" + added[0] + "'"));
            }
        }

        [Fact]
        public void SearchFiltersByFixedAndRefreshShowsNonFixedOnly()
        {
            using (var site = Site.SignedIn())
            {
                var supplier = AddSupplier(site, Site.Unique("供应商"));
                var name = Site.Unique("门票");
                // One fixed (1) and one non-fixed (2) resource share a name prefix, so the IsFixed
                // filters can be told apart.
                var fixedOne = AddResource(site, supplier, name + "甲", "1")[0];
                var other = AddResource(site, supplier, name + "乙", "2")[0];

                var fixedList = Search(site, name, "1");
                Assert.Contains(fixedOne, fixedList);
                Assert.DoesNotContain(other, fixedList);
                var all = Search(site, name, "0");
                Assert.Contains(fixedOne, all);
                Assert.Contains(other, all);
                // The same search also works as a GET with a page index, here for non-fixed
                // resources; the name is escaped for the query string.
                Assert.Contains(other, site.Get("/Resource/SearchResources?PagedSetting.PagedIndex=1&HotResources.IsFixed=2&HotResources.ResourcesName=" + Uri.EscapeDataString(name)));

                // RefreshSearch opens with 否 (non-fixed) preselected and lists no fixed resource,
                // so no row shows 是.
                var refresh = site.Get("/Resource/RefreshSearch");
                Assert.Contains("<option value=\"2\" selected=\"selected\">否</option>", refresh);
                Assert.DoesNotContain(fixedOne, refresh);
                Assert.DoesNotContain("<td>是</td>", refresh);
            }
        }

        [Fact]
        public void SupplierPopUpsAddEditAndDisableItsResources()
        {
            using (var site = Site.SignedIn())
            {
                var supplierName = Site.Unique("供应商");
                var supplier = AddSupplier(site, supplierName);
                // Tab 3 of the supplier details links to the pop-up that adds a resource to that
                // supplier.
                var tab = site.Get("/CrmSupplier/SupplierInfo?code=" + supplier + "&detailTab=3");
                Assert.Contains("/Resource/AddSupplierResources?supplierCode=" + supplier, tab);
                var add = site.Get("/Resource/AddSupplierResources?supplierCode=" + supplier);
                Assert.Contains(supplierName, add);
                Assert.Contains("value=\"" + supplier + "\"", add);

                var name = Site.Unique("地接");
                // The pop-up save answers the bare text true instead of a page, so the new code is
                // read from the database by its unique name.
                Assert.Equal("true", site.Post("/Resource/AddSupplierRelationResources", Site.Form(ResourceFields(supplier, name, "2"))));
                var code = Site.Sql("select ResourcesCode from HotResources where ResourcesName = '" + name + "'");
                Assert.Contains(code, site.Get("/CrmSupplier/SearchSupplierRelationResourcesPage?SupplierCode=" + supplier + "&PagedSetting.PagedIndex=1&PagedSetting.PagedSize=10"));

                var update = site.Get("/Resource/UpdateSupplierResources?code=" + code);
                Assert.Contains(supplierName, update);
                Assert.Contains("value=\"" + name + "\"", update);
                var fields = ResourceFields(supplier, name + "改", "2");
                // Index 13 holds ReservePrice's value; the post below sends fields 0 to 13 only,
                // so ChildrenPrice is left out.
                fields[13] = "66";
                Assert.Equal("true", site.Post("/Resource/SaveSupplierRelationResources", Site.Form(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], fields[6], fields[7], fields[8], fields[9], fields[10], fields[11], fields[12], fields[13], "HotResources.ResourcesCode", code)));
                // The state link in the update pop-up carries the row id and asks for isAvlid 3.
                var id = Regex.Match(update, "EditSupplierResourcesState/(\\d+)\\?isAvlid=3").Groups[1].Value;
                Assert.Equal("true", site.Post("/Resource/EditSupplierResourcesState?id=" + id + "&isAvlid=3", Site.Form()));
                // The expected Site.Sql text joins the columns with tabs.
                Assert.Equal(name + "改\t66.00\t3", Site.Sql("select ResourcesName, ReservePrice, IsValid from HotResources where ResourcesCode = '" + code + "'"));
            }
        }

        [Fact]
        public void NameCheckAndSupplierAutoComplete()
        {
            using (var site = Site.SignedIn())
            {
                var supplierName = Site.Unique("联想供应商");
                var supplier = AddSupplier(site, supplierName);
                var name = Site.Unique("资源");
                AddResource(site, supplier, name);
                // CheckResourcesName answers Y for a name in use even with spaces around it, and N
                // otherwise.
                Assert.Equal("Y", site.Get("/Resource/CheckResourcesName?resName=" + Uri.EscapeDataString(" " + name + " ")));
                Assert.Equal("N", site.Get("/Resource/CheckResourcesName?resName=" + Uri.EscapeDataString(name + "无")));
                // AutoComplete answers the supplier name and code joined by a pipe for a match,
                // and an empty string when nothing matches.
                Assert.Equal(supplierName + "|" + supplier, site.Get("/Resource/AutoComplete?q=" + Uri.EscapeDataString(supplierName)));
                Assert.Equal("", site.Get("/Resource/AutoComplete?q=" + Uri.EscapeDataString(supplierName + "无")));
            }
        }

        [Fact]
        public void WhereUsedLeadsFromProductsToChannelsMonthsQuotasAndTheirResources()
        {
            using (var site = Site.SignedIn())
            {
                var supplier = AddSupplier(site, Site.Unique("供应商"));
                var used = AddResource(site, supplier, Site.Unique("酒店"));
                var other = AddResource(site, supplier, Site.Unique("交通"));
                var p = Site.Unique("CP");
                // Builds a product with State 5 and two channels: c1 (type 1) holds quotas q1, q2
                // and q3, c2 (type 2) holds q4. The used resource is on q1, q2 and q3, the other
                // one on q1 and q4. Of the two TeamGroup rows one has a TramNum and one has null;
                // the month detail below expects q1 formed and q2 not.
                Site.Sql("insert into HotInformation (InformationCode, InformationName, State) values ('" + p + "', '海岛五日游', 5);"
                    + "insert into HotChannels (ChannelsCode, InformationNum, ChannelsType, ChannelsName) values ('" + p + "c1', '" + p + "', 1, '渠道B2C'), ('" + p + "c2', '" + p + "', 2, '渠道B2B');"
                    + "insert into HotQuota (QuotaCode, InformationNum, ChannelsCode, Dates) values ('" + p + "q1', '" + p + "', '" + p + "c1', '2027-03-07'), ('" + p + "q2', '" + p + "', '" + p + "c1', '2027-03-20'), ('" + p + "q3', '" + p + "', '" + p + "c1', '2027-04-02'), ('" + p + "q4', '" + p + "', '" + p + "c2', '2027-05-01');"
                    + "insert into HotQuotaResources (QuotaCode, ResourcesCode) values ('" + p + "q1', '" + used[0] + "'), ('" + p + "q1', '" + other[0] + "'), ('" + p + "q2', '" + used[0] + "'), ('" + p + "q3', '" + used[0] + "'), ('" + p + "q4', '" + other[0] + "');"
                    + "insert into TeamGroup (GroupCode, TramNum) values ('" + p + "_270307', '" + p + "T1'), ('" + p + "_270320', null);");

                var products = site.Get("/Resource/SearchRelationProduct?ResourcesCode=" + used[0]);
                Assert.Contains("海岛五日游", products);
                Assert.Contains("<td>" + p + "</td>", products);

                // Only c1 has a quota with the used resource, so the B2B channel on c2 is left
                // out.
                var channels = site.Get("/Resource/SearchQuota?InformationCode=" + p + "&ResourcesCode=" + used[0]);
                Assert.Contains("渠道B2C", channels);
                Assert.DoesNotContain("渠道B2B", channels);

                // The months list has one link per month holding a quota with this resource on the
                // channel; q1 and q2 share a month and q3 falls in the next.
                var months = site.Get("/Resource/SearchChannelQuota?InformationCode=" + p + "&ResourcesCode=" + used[0] + "&ChannelsCode=" + p + "c1");
                Assert.Contains(">2027-03</a>", months);
                Assert.Contains(">2027-04</a>", months);

                // The detail for the month of q1 and q2 lists each quota with its date, code,
                // channel and group status, and leaves out q3 from the other month.
                var quotas = site.Get("/Resource/SearchProductRelationResourcesQuotaDetailByMonth?InformationCode=" + p + "&ResourcesCode=" + used[0] + "&ChannelsCode=" + p + "c1&Month=2027-03");
                Assert.Matches("2027-03-07</td><td>" + p + "q1</td><td>" + p + "c1</td>\\s*<td>已成团", quotas);
                Assert.Matches("2027-03-20</td><td>" + p + "q2</td><td>" + p + "c1</td>\\s*<td>未成团", quotas);
                Assert.DoesNotContain(p + "q3", quotas);

                // Every resource on quota q1 is listed, and the row of the resource the drill-down
                // came from is marked current.
                var resources = site.Get("/Resource/SearchResourceByQuota?QuotaCode=" + p + "q1&ResourcesCode=" + used[0]);
                Assert.Contains("<tr class=\"current\"><td>" + used[0] + "</td>", resources);
                Assert.Contains("<td>" + other[0] + "</td>", resources);

                // Once the product's State goes from 5 to 2, no quota is shown as formed; a new
                // resource on no quota finds no product.
                Site.Sql("update HotInformation set State = 2 where InformationCode = '" + p + "'");
                Assert.DoesNotContain("已成团", site.Get("/Resource/SearchProductRelationResourcesQuotaDetailByMonth?InformationCode=" + p + "&ResourcesCode=" + used[0] + "&ChannelsCode=" + p + "c1&Month=2027-03"));
                Assert.DoesNotContain(p, site.Get("/Resource/SearchRelationProduct?ResourcesCode=" + AddResource(site, supplier, Site.Unique("未用"))[0]));
            }
        }

        [Fact]
        public void ResourceOperationHistoryListsTheRecords()
        {
            using (var site = Site.SignedIn())
            {
                var code = Site.Unique("CP");
                Site.Sql("insert into HotInformationOperateHistory (InformationCode, Type, Pstate, Remarks, CreateDate) values ('" + code + "', 1, 0, '提交审核', '2026-01-02 03:04:05'), ('" + code + "', 2, 0, '其他记录', now());");
                // Only Type 1 records are listed, each with its creation time written as it was
                // inserted and its remark.
                var page = site.Get("/Resource/SearchOperateHistorys?InformationCode=" + code + "&Type=1");
                Assert.Contains("<td>2026-01-02 03:04:05</td><td>提交审核</td>", page);
                Assert.DoesNotContain("其他记录", page);
            }
        }

        private static string AddLeader(Site site, string name, string jobNumber, string idCard)
        {
            // The add answer isn't used; the new LD code is read from a search by name.
            site.Post("/Leader/AddLeader", Site.Form("HotLeader.Name", name, "HotLeader.Sex", "1", "HotLeader.JobNumber", jobNumber, "HotLeader.IdCard", idCard, "HotLeader.Phone", "13800000000", "HotLeader.IsValid", "1"));
            return Regex.Match(site.Post("/Leader/SearchLeader", Site.Form("HotLeader.Name", name)), "<td>(LD\\d+)</td>").Groups[1].Value;
        }

        [Fact]
        public void LeaderIsAddedEditedMadeInvalidAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/Leader/RefreshSearch", site.Get("/Home/Default"));
                Assert.Contains("HotLeader.IsValid", site.Get("/Leader/ModifyLeader"));
                var name = Site.Unique("领队");
                var job = Site.Unique("J");
                var code = AddLeader(site, name, job, Site.Unique("ID"));
                var list = site.Post("/Leader/SearchLeader", Site.Form("HotLeader.Name", name));
                // Sex 1 is listed as 女 and IsValid 1 as 有效.
                Assert.Matches(name + "</td>\\s*<td>女</td>\\s*<td>" + job + "</td>[\\s\\S]*<td>有效</td>", list);

                var edit = site.Get("/Leader/ModifyLeader?LeaderCode=" + code);
                Assert.Contains("value=\"" + name + "\"", edit);
                // SaveLeader with the code updates the row in place; the database check expects
                // every posted field back, including Sex 0.
                site.Post("/Leader/SaveLeader", Site.Form("HotLeader.LeaderCode", code, "HotLeader.Name", name + "改", "HotLeader.Sex", "0", "HotLeader.JobNumber", job, "HotLeader.IdCard", "X1", "HotLeader.Phone", "021", "HotLeader.IsValid", "1"));
                Assert.Equal(name + "改\t0\tX1\t021\t1", Site.Sql("select Name, Sex, IdCard, Phone, IsValid from HotLeader where LeaderCode = '" + code + "'"));

                var id = Site.Sql("select Id from HotLeader where LeaderCode = '" + code + "'");
                // The state change takes the database id in the query string with an empty form.
                site.Post("/Leader/UpdateIsAvlid?id=" + id + "&isValid=0", Site.Form());
                Assert.DoesNotContain(code, site.Post("/Leader/SearchLeader", Site.Form("HotLeader.Name", name, "HotLeader.IsValid", "1")));
                var invalid = site.Post("/Leader/SearchLeader", Site.Form("HotLeader.Name", name, "HotLeader.IsValid", "0"));
                Assert.Contains(code, invalid);
                Assert.Contains("<td>无效</td>", invalid);

                // The invalid list links to the delete, and a POST with an empty form removes the
                // row from both the search and the table.
                Assert.Contains("/Leader/Delete?id=" + id, invalid);
                site.Post("/Leader/Delete?id=" + id, Site.Form());
                Assert.DoesNotContain(code, site.Post("/Leader/SearchLeader", Site.Form("HotLeader.Name", name)));
                Assert.Equal("0", Site.Sql("select count(*) from HotLeader where LeaderCode = '" + code + "'"));
            }
        }

        [Fact]
        public void LeaderRepeatCheckFindsAUsedJobNumberOrIdCard()
        {
            using (var site = Site.SignedIn())
            {
                var job = Site.Unique("J");
                var idCard = Site.Unique("ID");
                AddLeader(site, Site.Unique("领队"), job, idCard);
                // value holds a job number and an id card joined by a comma; the answer is Y when
                // either is in use and N when neither is. With an empty job number the answer is N
                // even though the id card is in use.
                Assert.Equal("Y", site.Get("/Leader/CheckDataIsExists?value=" + job + ",NEW"));
                Assert.Equal("Y", site.Get("/Leader/CheckDataIsExists?value=NEW," + idCard));
                Assert.Equal("N", site.Get("/Leader/CheckDataIsExists?value=NEW,NEW"));
                Assert.Equal("N", site.Get("/Leader/CheckDataIsExists?value=," + idCard));
            }
        }
    }
}
