/*
 * Drives the customer screens over HTTP against a signed-in site. Each test creates customers with
 * unique names through multipart posts and finds the generated KH code by scraping the filtered
 * list page. It then checks the stored record through detail, edit and list pages, and sometimes
 * by querying the database directly. Multipart builds the body for every add and update post, and
 * AddDistributor fills the fixed distributor fields. CodeOf and OrganIdOf pull identifiers out of
 * returned HTML so later requests can address the same record. Tests share only the constant ids,
 * and each opens and disposes its own site.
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
    /// 客户：同业（Distributors）、大客户（BigCustomerManage、HeavyBuyer）、门店（ShopManage）、大客户卡号
    /// </summary>
    public class CustomersTests
    {
        /// <summary>
        /// Parent organisation id posted when a customer is added at the top level. Child customers
        /// instead pass an organ id scraped with OrganIdOf.
        /// </summary>
        private const string Root = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Default creator for AddDistributor. The search test relies on customers made with this
        /// id counting as the signed-in user's own under IsMe, while one made with another id does
        /// not.
        /// </summary>
        private const string AdminLoginId = "00000000-0000-0000-0000-0000000000a1";
        /// <summary>
        /// Creator id for big customers. Lists filtered by it show the 大客户销售员 label, and a customer
        /// made with it is absent from the HeavyBuyer IsMe list.
        /// </summary>
        private const string BigSellerLoginId = "00000000-0000-0000-0003-0000000000b4";

        /// <summary>
        /// Pairs alternate between field name and value: pairs[0] is a name, pairs[1] its value,
        /// and so on. An odd count therefore indexes past the end. The file part is always named
        /// fileUpload, and fileText is uploaded as its UTF-8 bytes.
        /// </summary>
        private static MultipartFormDataContent Multipart(string fileName, string fileText, params string[] pairs)
        {
            var content = new MultipartFormDataContent();
            for (int i = 0; i < pairs.Length; i += 2)
                content.Add(new StringContent(pairs[i + 1], Encoding.UTF8), pairs[i]);
            // A null fileName posts no attachment at all. The update tests use this to check that
            // the stored contract survives an edit.
            if (fileName != null)
                content.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(fileText)), "fileUpload", fileName);
            return content;
        }

        /// <summary>添加一个一级同业客户或 parentOrganId 下的下级客户，返回响应页面</summary>
        private static string AddDistributor(Site site, string name, string parentOrganId = Root, string fileName = null, string createBy = AdminLoginId)
        {
            // The attachment text embeds the customer name, so a later download check can match
            // this customer's own file. Nature 2 and PayType 2 are fixed here, and the detail page
            // is expected to render that Nature as 批发商.
            return site.Post("/Distributors/AddDistributors", Multipart(fileName, "合同内容 " + name,
                "OrganModel.ParentId", parentOrganId, "Distributor.Name", name, "Distributor.Nature", "2", "Distributor.PayType", "2",
                "Distributor.ChargerName", "负责人" + name, "Distributor.Phone", "021-1234", "Distributor.Address", "上海", "Distributor.CreateBy", createBy));
        }

        /// <summary>
        /// Filters the list by name, then takes the KH code from the link whose text is exactly
        /// that name; for example code=KH123"&gt;name&lt; yields KH123. Returns an empty string
        /// when no such link exists, so a failed add only surfaces later as a request with an empty
        /// code.
        /// </summary>
        private static string CodeOf(Site site, string controller, string action, string name)
        {
            var list = site.Get("/" + controller + "/" + action + "?Distributor.Name=" + System.Uri.EscapeDataString(name));
            // Regex.Escape keeps the customer name literal inside the pattern, and the trailing <
            // stops a longer name that starts with it from matching.
            return Regex.Match(list, "code=(KH\\d+)\">" + Regex.Escape(name) + "<").Groups[1].Value;
        }

        /// <summary>
        /// Takes the first 36-character parentId value on a detail page. Tests treat it as the
        /// customer's own organ id when adding children under that customer. Returns empty when
        /// absent.
        /// </summary>
        private static string OrganIdOf(string detail)
        {
            return Regex.Match(detail, "parentId=([0-9a-f-]{36})").Groups[1].Value;
        }

        /// <summary>
        /// Checks that the home menu links to the distributor list, adds a distributor with a text
        /// contract, and follows the contract link shown on its detail page.
        /// </summary>
        [Fact]
        public void DistributorIsAddedWithItsContractListedAndShown()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/Distributors/Distributors", site.Get("/Home/Default"));
                var name = Site.Unique("同业");
                var page = AddDistributor(site, name, fileName: "contract.txt");
                Assert.Contains("添加客户成功。", page);
                var code = CodeOf(site, "Distributors", "QueryList", name);
                var detail = site.Get("/Distributors/DistributorsInfo?code=" + code);
                // A new distributor shows as 待审核, and Nature 2 is rendered as 批发商.
                Assert.Contains("批发商", detail);
                Assert.Contains("待审核", detail);
                Assert.Contains("负责人" + name, detail);
                var link = Regex.Match(detail, "id=\"contract\" href=\"([^\"]+)\"").Groups[1].Value;
                Assert.EndsWith("_contract.txt", link);
                // The link is absolute, so BaseUrl is cut off to give a path for site.Get, and
                // spaces are encoded as %20. The body must be the text AddDistributor uploaded.
                Assert.Contains("合同内容 " + name, site.Get(link.Substring(Site.BaseUrl.Length).Replace(" ", "%20")));
            }
        }

        /// <summary>
        /// In each of the three channels, .html and .EXE attachments are refused and no row is
        /// saved; the upper-case extension checks that the refusal ignores case. After that, a .txt
        /// add succeeds, and an update carrying .html is refused while ContractPath keeps the
        /// _a.txt file.
        /// </summary>
        [Fact]
        public void UploadsOtherThanDocumentsAreRefusedAndNothingIsSaved()
        {
            using (var site = Site.SignedIn())
            {
                foreach (var add in new[] { "Distributors/AddDistributors", "BigCustomerManage/AddBigCustomer", "ShopManage/AddShop" })
                {
                    var name = Site.Unique("客户");
                    // post closes over this pass's name, so all three attempts use the same
                    // customer name. That lets the count query prove the refused posts inserted
                    // nothing.
                    Func<string, string> post = file => site.Post("/" + add, Multipart(file, "x", "OrganModel.ParentId", Root, "Distributor.Name", name,
                        "Distributor.Nature", "2", "Distributor.IndustryNature", "2", "Distributor.ClientSource", "1"));
                    Assert.Contains("添加客户失败。合同附件类型不允许", post("page.html"));
                    Assert.Contains("添加客户失败。合同附件类型不允许", post("setup.EXE"));
                    // The query reads CrmDistributors for every channel, so distributors, big
                    // customers and shops must all be stored in that one table.
                    Assert.Equal("0", Site.Sql("select count(*) from CrmDistributors where Name = '" + name + "'"));
                    post("a.txt");
                    var code = Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
                    // The update goes to the controller of the add action; for example,
                    // BigCustomerManage/AddBigCustomer leads to BigCustomerManage/Update.
                    Assert.Contains("修改失败。合同附件类型不允许", site.Post("/" + add.Split('/')[0] + "/Update", Multipart("page.html", "x", "DistributorsCode", code, "Name", name)));
                    Assert.EndsWith("_a.txt", Site.Sql("select ContractPath from CrmDistributors where Name = '" + name + "'"));
                }
            }
        }

        /// <summary>
        /// Builds a three-level chain of parent, child and grandchild, each added with the previous
        /// one's organ id as ParentId. Both add forms opened with the parent's id must show the
        /// parent's name.
        /// </summary>
        [Fact]
        public void SubCustomersAreAddedUnderTheirParentOrganisation()
        {
            using (var site = Site.SignedIn())
            {
                var parent = Site.Unique("上级");
                AddDistributor(site, parent);
                var parentDetail = site.Get("/Distributors/DistributorsInfo?code=" + CodeOf(site, "Distributors", "QueryList", parent));
                var parentOrgan = OrganIdOf(parentDetail);
                Assert.Contains(parent, site.Get("/Distributors/InitAddDistributors?parentId=" + parentOrgan));
                Assert.Contains(parent, site.Get("/Distributors/InitAddDetail?parentId=" + parentOrgan + "&organNum="));

                var child = Site.Unique("下级");
                var page = AddDistributor(site, child, parentOrgan);
                Assert.Contains("添加子机构成功。", page);
                // The success page must list the new child after the element with id children;
                // [\s\S]* takes everything up to the end of the page.
                Assert.Contains(child, Regex.Match(page, "id=\"children\"[\\s\\S]*").Value);

                var childDetail = site.Get("/Distributors/DistributorsInfo?code=" + CodeOf(site, "Distributors", "QueryList", child));
                // .* stops at the first line break, so the parent's name must appear on the same
                // line as id="parents".
                Assert.Contains(parent, Regex.Match(childDetail, "id=\"parents\".*").Value);
                var grandchild = Site.Unique("三级");
                Assert.Contains(grandchild, AddDistributor(site, grandchild, OrganIdOf(childDetail)));

                // Stripping trailing zeros before sorting by length puts shallower levels first;
                // for example, 001002000 trims to 001002 and sorts before 001002003. Rows come
                // back newline-separated, so Split yields parent, child, grandchild.
                var nums = Site.Sql("select o.OrganNum from Organ o join CrmDistributors d on d.OrganId = o.OrganId where d.Name in ('" + parent + "','" + child + "','" + grandchild + "') order by length(trim(trailing '0' from o.OrganNum))").Split('\n');
                Assert.StartsWith("001", nums[0]);
                // Each level extends its parent's number: the parent's first six characters must
                // prefix the child, and the child's first nine must prefix the grandchild.
                Assert.StartsWith(nums[0].Substring(0, 6), nums[1]);
                Assert.StartsWith(nums[1].Substring(0, 9), nums[2]);
                // DetailPaging for the parent organ counts only its direct child, not the
                // grandchild.
                Assert.Contains("共 1 条", site.Get("/Distributors/DetailPaging?Distributor.OrganId=" + parentOrgan));
            }
        }

        /// <summary>
        /// IsRepeat must answer true for a name already taken and false for one that is not. An
        /// update posted with no file must keep the _a.txt contract while the other fields change.
        /// Update fields are unprefixed, unlike the Distributor.-prefixed fields used when adding.
        /// </summary>
        [Fact]
        public void NameRepeatCheckAndEditKeepTheContract()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("同业");
                AddDistributor(site, name, fileName: "a.txt");
                Assert.Equal("true", site.Post("/Distributors/IsRepeat", Site.Form("value", name)));
                Assert.Equal("false", site.Post("/Distributors/IsRepeat", Site.Form("value", name + "x")));

                var code = CodeOf(site, "Distributors", "QueryList", name);
                Assert.Contains("value=\"" + name + "\"", site.Get("/Distributors/Edit?code=" + code));
                var page = site.Post("/Distributors/Update", Multipart(null, "", "DistributorsCode", code, "Name", name + "改",
                    "Nature", "3", "PayType", "1", "ChargerName", "李四", "Phone", "999", "Address", "北京"));
                Assert.Contains("修改成功。", page);
                Assert.Contains(name + "改", page);
                // Nature 3 renders as 代理商.
                Assert.Contains("代理商", page);
                Assert.Contains("李四", page);
                Assert.Contains("_a.txt", page);
            }
        }

        /// <summary>
        /// avlid 2 must make the customer 有效 and avlid 1 make it 无效 again. blacklist 1 must show 是
        /// and blacklist 2 show 否. A refusal must record its reason, and a later AuditDistributor
        /// must replace it with 审核通过.
        /// </summary>
        [Fact]
        public void ValidityBlacklistAndAuditChangeTheCustomer()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("同业");
                AddDistributor(site, name);
                var code = CodeOf(site, "Distributors", "QueryList", name);
                // Cuts the page lazily at the first closing table tag, so text elsewhere on the
                // page cannot satisfy the checks. The page is fetched again on every call, so each
                // check sees the latest state.
                Func<string> detail = () => Regex.Match(site.Get("/Distributors/DistributorsInfo?code=" + code), "id=\"detail\"[\\s\\S]*?</table>").Value;
                Assert.Contains("无效", detail());

                Assert.Contains("修改成功。", site.Get("/Distributors/SetIsAvlid?code=" + code + "&avlid=2"));
                Assert.Contains("有效", detail());
                // 有效 is a substring of 无效, so Contains alone cannot tell the two apart;
                // DoesNotContain confirms that the state actually flipped.
                Assert.DoesNotContain("无效", detail());
                site.Get("/Distributors/SetIsAvlid?code=" + code + "&avlid=1");
                Assert.Contains("无效", detail());

                Assert.Contains("操作成功。", site.Get("/Distributors/SetBlacklist?code=" + code + "&blacklist=1"));
                Assert.Contains("<th>黑名单</th><td>是</td>", detail());
                site.Get("/Distributors/SetBlacklist?code=" + code + "&blacklist=2");
                Assert.Contains("<th>黑名单</th><td>否</td>", detail());

                // The 审核通过 button is looked for on the whole page rather than inside detail().
                Assert.Contains("value=\"审核通过\"", site.Get("/Distributors/DistributorsInfo?code=" + code));
                Assert.Equal("true", site.Post("/Distributors/NotAuditDistributor", Site.Form("code", code, "value", "资料不全")));
                Assert.Contains("审核未通过 资料不全", detail());
                Assert.Equal("true", site.Post("/Distributors/AuditDistributor", Site.Form("code", code)));
                Assert.Contains("审核通过", detail());
                // 审核通过 is also contained in 审核未通过, so this checks that the refusal text is gone.
                Assert.DoesNotContain("未通过", detail());
            }
        }

        /// <summary>
        /// Eleven customers share a unique prefix: ten use the default creator and one uses another
        /// id.
        /// </summary>
        [Fact]
        public void DistributorSearchPagesAndFiltersOwnCustomers()
        {
            using (var site = Site.SignedIn())
            {
                var prefix = Site.Unique("分页");
                for (int i = 0; i < 10; i++)
                    AddDistributor(site, prefix + i);
                AddDistributor(site, prefix + "他人", createBy: "00000000-0000-0000-0003-0000000000b2");

                var q = "/Distributors/QueryList?Distributor.Name=" + System.Uri.EscapeDataString(prefix);
                // Eleven matches spread over two pages, so the list is expected to show ten rows
                // per page.
                Assert.Contains("共 11 条，第 1/2 页", site.Get(q));
                var page2 = site.Get(q + "&PagedSetting.PagedIndex=2");
                Assert.Contains("第 2/2 页", page2);
                // Counts customer links on page 2 whose text starts with the prefix; only the
                // eleventh customer should be there.
                Assert.Equal(1, Regex.Matches(page2, "code=KH\\d+\">" + prefix).Count);
                var mine = site.Get(q + "&IsMe=true");
                Assert.Contains("共 10 条", mine);
                Assert.Contains("共 10 条", site.Get("/Distributors/QueryAllList?Distributor.Channel=1&IsMe=true&Distributor.Name=" + Uri.EscapeDataString(prefix)));
                // Filtering by the other creator finds only the one customer added with it, and
                // the row shows that creator as 同业销售员.
                Assert.Contains("共 1 条", site.Get(q + "&Distributor.CreateBy=00000000-0000-0000-0003-0000000000b2"));
                Assert.Contains("同业销售员", site.Get(q + "&Distributor.CreateBy=00000000-0000-0000-0003-0000000000b2"));
                Assert.Contains("共 0 条", site.Get(q + "&Distributor.State=2"));
            }
        }

        /// <summary>
        /// Big customers are posted with IndustryNature and ClientSource instead of Nature. The
        /// creator id goes in OrganModel.CreatedBy rather than Distributor.CreateBy.
        /// </summary>
        [Fact]
        public void BigCustomersAreAddedEditedAndBlacklisted()
        {
            using (var site = Site.SignedIn())
            {
                var list = site.Get("/BigCustomerManage/BigCustomer");
                Assert.Contains("大客户销售员", list);
                var name = Site.Unique("大客户");
                var page = site.Post("/BigCustomerManage/AddBigCustomer", Multipart("b.doc", "大客户合同",
                    "OrganModel.ParentId", Root, "Distributor.Name", name, "Distributor.IndustryNature", "2", "Distributor.ClientSource", "3",
                    "Distributor.PayType", "1", "Distributor.ChargerName", "王五", "OrganModel.CreatedBy", BigSellerLoginId));
                Assert.Contains("添加客户成功。", page);
                var code = CodeOf(site, "BigCustomerManage", "QueryList", name);
                Assert.Contains("大客户销售员", site.Get("/BigCustomerManage/QueryList?Distributor.CreateBy=" + BigSellerLoginId + "&Distributor.Name=" + System.Uri.EscapeDataString(name)));

                var detail = site.Get("/BigCustomerManage/BigCustomerInfo?code=" + code);
                // IndustryNature 2 renders as 企业 and ClientSource 3 as 网络.
                Assert.Contains("企业", detail);
                Assert.Contains("网络", detail);
                Assert.Contains("_b.doc", detail);
                Assert.Contains("value=\"审核通过\"", detail);

                var child = Site.Unique("大客户下级");
                // The child goes under the organ id scraped from the parent's detail page, and
                // DetailPaging on that organ must later count exactly this one child.
                page = site.Post("/BigCustomerManage/AddBigCustomer", Multipart(null, "", "OrganModel.ParentId", OrganIdOf(detail),
                    "Distributor.Name", child, "Distributor.IndustryNature", "1", "Distributor.ClientSource", "1", "OrganModel.CreatedBy", BigSellerLoginId));
                Assert.Contains("添加子机构成功。", page);
                Assert.Contains(child, page);

                Assert.Contains("value=\"" + name + "\"", site.Get("/BigCustomerManage/Edit?code=" + code));
                page = site.Post("/BigCustomerManage/Update", Multipart(null, "", "DistributorsCode", code, "Name", name, "IndustryNature", "1", "ClientSource", "2", "PayType", "2", "ChargerName", "赵六"));
                Assert.Contains("修改成功。", page);
                // The update changes IndustryNature to 1, which must render as 政府机关.
                Assert.Contains("政府机关", page);
                Assert.Contains("赵六", page);

                Assert.Contains("操作成功。", site.Get("/BigCustomerManage/SetBlacklist?code=" + code + "&blacklist=1"));
                Assert.Contains("<th>黑名单</th><td>是</td>", site.Get("/BigCustomerManage/BigCustomerInfo?code=" + code));
                Assert.Contains("共 1 条", site.Get("/BigCustomerManage/DetailPaging?Distributor.OrganId=" + OrganIdOf(detail)));
            }
        }

        /// <summary>
        /// A shop needs only a name and a parent to be added. The detail page must show PayType 2
        /// as 月结 and the creator as 系统管理员.
        /// </summary>
        [Fact]
        public void ShopsAreAddedEditedAndBlacklisted()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("门店");
                var page = site.Post("/ShopManage/AddShop", Multipart("s.pdf", "门店合同", "OrganModel.ParentId", Root,
                    "Distributor.Name", name, "Distributor.PayType", "2", "Distributor.ChargerName", "钱七"));
                Assert.Contains("添加门店成功。", page);
                var code = CodeOf(site, "ShopManage", "QueryList", name);
                var detail = site.Get("/ShopManage/ShopInfo?code=" + code);
                Assert.Contains("月结", detail);
                Assert.Contains("系统管理员", detail);
                Assert.Contains("_s.pdf", detail);

                var child = Site.Unique("分店");
                Assert.Contains(child, site.Post("/ShopManage/AddShop", Multipart(null, "", "OrganModel.ParentId", OrganIdOf(detail), "Distributor.Name", child)));
                // The add form opened with the shop's organ id must show the parent shop's name.
                Assert.Contains(name, site.Get("/ShopManage/InitAddShop?parentId=" + OrganIdOf(detail)));

                page = site.Post("/ShopManage/Update", Multipart(null, "", "DistributorsCode", code, "Name", name + "改", "PayType", "1", "Phone", "888"));
                Assert.Contains("修改成功。", page);
                Assert.Contains(name + "改", page);
                Assert.Contains("888", page);
                Assert.Contains("操作成功。", site.Get("/ShopManage/SetBlacklist?code=" + code + "&blacklist=1"));
                // After blacklisting, the State=2 query must find nothing for this name.
                Assert.Contains("共 0 条", site.Get("/ShopManage/QueryList?Distributor.State=2&Distributor.Name=" + System.Uri.EscapeDataString(name)));
            }
        }

        /// <summary>
        /// A big customer must appear in Distributors/QueryAllList only under Channel=2, and opens
        /// read-only through ShowDistributorDetail with no Edit link. IndustryNature 3 renders as
        /// 事业单位.
        /// </summary>
        [Fact]
        public void CrossChannelViewsAndSellerLookups()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("跨渠道");
                site.Post("/BigCustomerManage/AddBigCustomer", Multipart(null, "", "OrganModel.ParentId", Root, "Distributor.Name", name,
                    "Distributor.IndustryNature", "3", "Distributor.ClientSource", "1", "OrganModel.CreatedBy", BigSellerLoginId));
                Assert.Contains("大客户", site.Get("/Distributors/InitDistributorInfo"));
                var list = site.Get("/Distributors/QueryAllList?Distributor.Channel=2&Distributor.Name=" + System.Uri.EscapeDataString(name));
                Assert.Contains("共 1 条", list);
                Assert.Contains("共 0 条", site.Get("/Distributors/QueryAllList?Distributor.Channel=1&Distributor.Name=" + System.Uri.EscapeDataString(name)));
                // Takes the first KH code on the page; the name filter has already narrowed the
                // list to one row.
                var code = Regex.Match(list, "code=(KH\\d+)").Groups[1].Value;
                var detail = site.Get("/Distributors/ShowDistributorDetail?code=" + code + "&channeltype=2");
                Assert.Contains("事业单位", detail);
                Assert.DoesNotContain("/Distributors/Edit", detail);

                var heavy = site.Get("/HeavyBuyer/QueryHeavyBuyerList?Distributor.Name=" + System.Uri.EscapeDataString(name));
                Assert.Contains(name, heavy);
                // IsMe lists none here, because the customer was created under BigSellerLoginId.
                Assert.Contains("共 0 条", site.Get("/HeavyBuyer/QueryHeavyBuyerList?IsMe=true&Distributor.Name=" + System.Uri.EscapeDataString(name)));
                Assert.Contains("大客户", site.Get("/HeavyBuyer/InitHeavyBuyer"));

                // SelectOrderSell returns the sellers for a channel type: type 1 must include
                // 同业销售员, type 2 only big-customer sellers, and type 3 the system administrator.
                Assert.Contains("\"Name\":\"同业销售员\"", site.Post("/Distributors/SelectOrderSell", Site.Form("channelType", "1")));
                var big = site.Post("/Distributors/SelectOrderSell", Site.Form("channelType", "2"));
                Assert.Contains("大客户销售员", big);
                Assert.DoesNotContain("同业销售员", big);
                Assert.Contains("系统管理员", site.Post("/Distributors/SelectOrderSell", Site.Form("channelType", "3")));
            }
        }

        /// <summary>
        /// One request to CreateCardNum/Num must add exactly 400 rows. The 400 newest rows must
        /// carry distinct card numbers, and the latest must be 16 upper-case hex characters.
        /// </summary>
        [Fact]
        public void CardNumbersAreStoredFourHundredAtATime()
        {
            using (var site = Site.SignedIn())
            {
                // Comparing counts before and after, instead of a fixed total, lets rows from
                // earlier runs remain.
                var before = int.Parse(Site.Sql("select count(*) from CrmHeavyBuyerNum"));
                site.Get("/CreateCardNum/Num");
                Assert.Equal(before + 400, int.Parse(Site.Sql("select count(*) from CrmHeavyBuyerNum")));
                // Treats the 400 highest ids as the batch this request added, which holds only if
                // nothing else inserts at the same time.
                Assert.Equal("400", Site.Sql("select count(distinct CardNum) from (select CardNum from CrmHeavyBuyerNum order by HeavyBuyerNumId desc limit 400) t"));
                Assert.Matches("^[0-9A-F]{16}$", Site.Sql("select CardNum from CrmHeavyBuyerNum order by HeavyBuyerNumId desc limit 1"));
            }
        }
    }
}
