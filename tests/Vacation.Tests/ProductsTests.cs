/*
 * Covers product maintenance through the web screens: adding with a cover picture and a video,
 * editing, the audit and on-line workflow, copying and deleting, history, the publish-completeness
 * check, channels and quotas, remarks and look-ups, and permission refusals. ProductForm builds
 * the multipart form SaveProduct takes for both adding and editing, and AddProduct posts it and
 * reads the new CP code from the page. Act posts a code to a ProductManagement action and returns
 * the list page. The tests read back the stored State as a number, for example 2 after passing
 * audit and 5 once on line.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Vacation.Tests
{
    public class ProductsTests
    {
        /// <summary>
        /// Base64 text that is decoded with Convert.FromBase64String and uploaded as the cover
        /// picture file.
        /// </summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGM4YWQERww4OQAZdg4Rwnj2aQAAAABJRU5ErkJggg==";

        /// <summary>
        /// Starts from the add-screen defaults, then lets fields override or add entries in
        /// name/value pairs; an odd field count throws on fields[i + 1]. With a null code,
        /// InformationId is 0 and the code is empty, so SaveProduct adds. Otherwise the stored
        /// InformationId is looked up, so the post edits that product.
        /// </summary>
        private static MultipartFormDataContent ProductForm(string code, int operatorType, string name, bool withFiles, params string[] fields)
        {
            var content = new MultipartFormDataContent();
            var form = Site.Form("InformationId", code == null ? "0" : Site.Sql("select InformationId from HotInformation where InformationCode = '" + code + "'"),
                "InformationCode", code ?? "", "CreateByName", "系统管理员", "CurrentOperatorType", operatorType.ToString(), "InformationName", name,
                "Type", "2", "ProductType", "1", "Departcity", "SH", "Urgency", "1", "TopicsTags", "海岛游", "TravelDays", "2", "Features", "<b>海岛</b>",
                "PictureModels[0].PictureName", "封面");
            for (int i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            foreach (var field in form)
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // withFiles adds the cover as uploadImg0 and a small text body as the VideoPath file,
            // each with a quoted part name and file name.
            if (withFiles)
            {
                content.Add(new ByteArrayContent(Convert.FromBase64String(Png)), "\"uploadImg0\"", "\"cover.png\"");
                content.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("video")), "\"VideoPath\"", "\"tour.mp4\"");
            }
            return content;
        }

        /// <summary>Adds a product through the add screen and returns its code.</summary>
        private static string AddProduct(Site site, string name, bool withFiles = false)
        {
            var page = site.Post("/Product/SaveProduct", ProductForm(null, 0, name, withFiles));
            // The saved page shows the new code as CP followed by digits; an empty match fails the
            // test.
            var code = Regex.Match(page, "id=\"code\">(CP\\d+)<").Groups[1].Value;
            Assert.NotEmpty(code);
            return code;
        }

        private static string Act(Site site, string action, string code)
        {
            // Every list action takes the product code with an empty InformationCodeS and State 0.
            return site.Post("/ProductManagement/" + action, Site.Form("InformationCode", code, "InformationCodeS", "", "State", "0"));
        }

        /// <summary>Width and height from a JPEG's start-of-frame segment.</summary>
        private static Tuple<int, int> JpegSize(byte[] jpeg)
        {
            // Walks the segments after the two-byte start marker. At i is a marker's lead byte, at
            // i+1 its type, and at i+2..i+3 the big-endian segment length, which counts the length
            // bytes but not the marker. The next marker therefore sits at i + 2 + length: length
            // bytes 0x00 0x11 give 17, so it is 19 bytes on. For type 0xC0, the height is at
            // i+5..i+6 and the width at i+7..i+8, returned as (width, height). The method returns
            // null when fewer than nine bytes remain before such a frame is found.
            for (int i = 2; i + 8 < jpeg.Length; )
            {
                int length = jpeg[i + 2] * 256 + jpeg[i + 3];
                if (jpeg[i + 1] == 0xC0)
                    return Tuple.Create(jpeg[i + 7] * 256 + jpeg[i + 8], jpeg[i + 5] * 256 + jpeg[i + 6]);
                i += 2 + length;
            }
            return null;
        }

        [Fact]
        public void ProductIsAddedWithResizedPictureAndVideoThenEdited()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/ProductManagement/ProductManagement", site.Get("/Home/Default"));
                var name = Site.Unique("海岛");
                var code = AddProduct(site, name, withFiles: true);
                var page = site.Get("/Product/AddProduct?InformationCode=" + code);
                Assert.Contains("value=\"" + name + "\"", page);
                Assert.Contains("selected=\"selected\">出境游", page);
                Assert.Contains("selected=\"selected\">海岛游", page);
                // The stored cover URL is under /upload/images/product with a name ending in
                // _cover.png. Spaces in the path are escaped before fetching.
                var picture = Regex.Match(page, "<img src=\"" + Regex.Escape(Site.BaseUrl) + "(/upload/images/product/[^\"]+_cover.png)\"").Groups[1].Value;
                Assert.NotEmpty(picture);
                var bytes = Task.Run(() => new HttpClient().GetByteArrayAsync(Site.BaseUrl + picture.Replace(" ", "%20"))).Result;
                // The fetched bytes must parse as a JPEG of 370 by 260, so the uploaded picture
                // was resized on save.
                Assert.Equal(Tuple.Create(370, 260), JpegSize(bytes));

                var detail = site.Get("/Product/DetailProduct?InformationCode=" + code);
                Assert.Contains("<td>出境游</td>", detail);
                Assert.Contains("<td>上海</td>", detail);
                // The Features HTML is shown encoded on the detail page, and the video link ends
                // with the uploaded file name.
                Assert.Contains("&lt;b&gt;海岛&lt;/b&gt;", detail);
                Assert.Contains("_tour.mp4\">视频</a>", detail);

                var renamed = Site.Unique("改名");
                // The edit uses operator type 1, Type 1 and five days, with no files. The stored
                // video path from the add is kept.
                var tab = site.Post("/Product/SaveProduct", ProductForm(code, 1, renamed, false, "Type", "1", "TravelDays", "5"));
                Assert.Contains("产品维护：" + renamed, tab);
                Assert.Contains("<td>5</td>", tab);
                Assert.Contains("_tour.mp4", Site.Sql("select VideoPath from HotInformation where InformationCode = '" + code + "'"));
                Assert.Contains("<td>国内游</td>", site.Get("/Product/ShowProductInfo?InformationCode=" + code));

                var pictures = site.Get("/Product/PictureList?InofrmationNum=" + code);
                var id = Regex.Match(pictures, "name=\"PictureId\" value=\"(\\d+)\"").Groups[1].Value;
                // Deleting the only picture returns a list with no images and leaves no HotPicture
                // rows for the product.
                Assert.DoesNotContain("<img", site.Post("/Product/DeletePicture", Site.Form("PictureId", id, "InofrmationNum", code)));
                Assert.Equal("0", Site.Sql("select count(*) from HotPicture where InofrmationNum = '" + code + "'"));
            }
        }

        [Fact]
        public void ProductListsFollowTheWorkflowFromAuditToOffLine()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("流程");
                var code = AddProduct(site, name);
                Assert.Contains("<td>新建</td>", site.Post("/ProductManagement/QueryProduct", Site.Form("Info.InformationName", name)));

                Assert.Contains(code, Act(site, "SubmitAudit", code));
                var pending = site.Post("/ProductManagement/SearchPendingProduct", Site.Form("Info.InformationName", name));
                Assert.Contains("<td>待审核</td>", pending);
                Assert.Contains("/ProductManagement/AuditProduct", pending);

                // Auditing through an Ajax call passes the product: it drops out of the returned
                // pending list and is stored as State 2 with IsHandled 1.
                var afterPass = site.Ajax("/ProductManagement/AuditProduct?InformationCode=" + code);
                Assert.DoesNotContain(code, afterPass);
                Assert.Contains("<td>审核通过</td>", site.Post("/ProductManagement/SearchHandledProduct", Site.Form("Info.InformationName", name)));
                Assert.Equal("2\t1", Site.Sql("select State, IsHandled from HotInformation where InformationCode = '" + code + "'"));

                Act(site, "SetProductOnLine", code);
                // CheckState returns only the State, 5 after going on line. After going off line,
                // the check with state 6 and ishandle 1 answers True, and SetOnLine with state 5
                // restores it.
                Assert.Equal("5", site.Post("/ProductManagement/CheckState", Site.Form("InformationCode", code)));
                Assert.Contains("<td>已下线</td>", Act(site, "SetProductDownLine", code));
                Assert.Equal("True", site.Post("/ProductManagement/CheckStateAndIsHandle", Site.Form("InformationCode", code, "state", "6", "ishandle", "1")));
                site.Post("/ProductManagement/SetOnLine", Site.Form("code", code, "state", "5"));
                Assert.Equal("5\t1", Site.Sql("select State, IsHandled from HotInformation where InformationCode = '" + code + "'"));
            }
        }

        [Fact]
        public void CopyMakesANewProductWithPicturesAndTravelsAndDeleteRemovesIt()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("复制");
                var code = AddProduct(site, name, withFiles: true);
                // A travel row is inserted directly so the copy can be checked for carrying it
                // over.
                Site.Sql("insert into HotTravel (TravelCode, InformationNum, Days, Title) values ('" + Site.Unique("T") + "', '" + code + "', 1, '第一天')");
                Act(site, "SubmitAudit", code);
                Act(site, "AuditProduct", code);

                var list = Act(site, "CopyProduct", code);
                // The copy keeps the same name, so it is found as the other product with that
                // name. It starts at State 1, not handled, with the picture and the travel row
                // copied.
                var copy = Site.Sql("select InformationCode from HotInformation where InformationName = '" + name + "' and InformationCode <> '" + code + "'");
                Assert.Contains(copy, list);
                Assert.Equal("1\t0", Site.Sql("select State, IsHandled from HotInformation where InformationCode = '" + copy + "'"));
                Assert.Equal("1\t1", Site.Sql("select (select count(*) from HotPicture where InofrmationNum = '" + copy + "'), (select count(*) from HotTravel where InformationNum = '" + copy + "' and Title = '第一天')"));

                Assert.DoesNotContain(copy, Act(site, "DeleteProduct", copy));
                Assert.Equal("0\t0", Site.Sql("select (select count(*) from HotInformation where InformationCode = '" + copy + "'), (select count(*) from HotPicture where InofrmationNum = '" + copy + "')"));
                // CopyProductH returns a list that still contains the original product.
                Assert.Contains(code, Act(site, "CopyProductH", code));
            }
        }

        [Fact]
        public void OperationHistoryListsEachStepWithItsState()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddProduct(site, Site.Unique("记录"));
                Act(site, "SubmitAudit", code);
                // TestProduct fails the audit. History lists newest first, so the rows read failed
                // audit, then pending, then new with its add note.
                Act(site, "TestProduct", code);
                var history = site.Get("/ProductOperateHistory/SearchOperateHistorys?InformationCode=" + code + "&Type=1");
                Assert.Matches("<td>审核未通过</td><td></td></tr>\\s*<tr><td>[^<]+</td><td>待审核</td><td></td></tr>\\s*<tr><td>[^<]+</td><td>新建</td><td>新增产品</td>", history);
                // The Type=3 history has no creation row; that row is listed under Type 1.
                Assert.DoesNotContain("<td>新建</td>", site.Get("/ProductOperateHistory/SearchOperateHistorys?InformationCode=" + code + "&Type=3"));
            }
        }

        [Fact]
        public void PublishCheckListsWhatIsMissingUntilComplete()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddProduct(site, Site.Unique("发布"));
                // A bare product reports a missing picture, one missing day for each of its 2
                // TravelDays, and no channel. Each item ends with a line break.
                Assert.Equal("没有添加图片;</br>第1天行程没有填;</br>第2天行程没有填;</br>产品没有渠道;</br>", site.Post("/Product/SearchProductData", Site.Form("InformationCode", code)));

                var u = Site.Unique("");
                // The setup gives three travel days against TravelDays 2, and a B2C quota whose
                // store price 100 is below its adult price 120 and whose only resource is not
                // fixed. It also adds a B2B quota on the same date as the B2C one and an unlocked,
                // zero-priced B2B quota, which the report does not list.
                Site.Sql("insert into HotPicture (InofrmationNum, PircturePath, Type, CreateDate) values ('" + code + "', '/p.jpg', 2, now());" +
                    "insert into HotTravel (TravelCode, InformationNum, Days) values ('T1" + u + "', '" + code + "', 1), ('T2" + u + "', '" + code + "', 2), ('T3" + u + "', '" + code + "', 3);" +
                    "insert into HotChannels (ChannelsCode, InformationNum, ChannelsType, ChannelsName) values ('C1" + u + "', '" + code + "', 1, 'B2C'), ('C2" + u + "', '" + code + "', 2, 'B2B');" +
                    "insert into HotQuota (QuotaCode, InformationNum, ChannelsCode, Dates, IsLock, StorePrice, AdultSellPrice) values ('Q1" + u + "', '" + code + "', 'C1" + u + "', '2027-03-01', 1, 100, 120), ('Q2" + u + "', '" + code + "', 'C2" + u + "', '2027-03-01', 1, 200, 150), ('Q3" + u + "', '" + code + "', 'C2" + u + "', '2027-03-02', 0, 0, 0);" +
                    "insert into HotResources (ResourcesCode, ResourcesName, ResourcesType, IsFixed) values ('H" + u + "', '酒店', 1, 1), ('S" + u + "', '门票', 2, 1), ('N" + u + "', '自选', 1, 2);" +
                    "insert into HotQuotaResources (QuotaCode, ResourcesCode) values ('Q1" + u + "', 'N" + u + "'), ('Q2" + u + "', 'H" + u + "'), ('Q2" + u + "', 'S" + u + "');");
                var report = site.Post("/Product/SearchProductData", Site.Form("InformationCode", code));
                Assert.Contains("行程个数大于产品信息里的行程天数;", report);
                Assert.Contains("渠道B2C的", report);
                Assert.Contains("的配额的市场参考价必须大于成人销售价;", report);
                Assert.Contains("的配额没有外购线路的固定资源;", report);
                Assert.Contains("渠道B2B和B2C在", report);
                Assert.DoesNotContain("渠道B2B的", report);

                // Raising TravelDays to 3, raising the B2C store price to 300 (above 120), and
                // giving that quota fixed resources clears every item.
                Site.Sql("update HotInformation set TravelDays = 3 where InformationCode = '" + code + "';" +
                    "update HotQuota set StorePrice = 300 where QuotaCode = 'Q1" + u + "';" +
                    "delete from HotQuotaResources where QuotaCode = 'Q1" + u + "';" +
                    "insert into HotQuotaResources (QuotaCode, ResourcesCode) values ('Q1" + u + "', 'H" + u + "'), ('Q1" + u + "', 'S" + u + "');");
                Assert.Equal("产品录入完整!!", site.Post("/Product/SearchProductData", Site.Form("InformationCode", code)));
            }
        }

        [Fact]
        public void ProductWithChannelsQuotasAndPickedResourcesPassesThePublishCheckAndGoesOnLine()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("全程");
                // With the cover uploaded and TravelDays 0, the check at first reports only that
                // both channels lack valid quotas.
                var code = Regex.Match(site.Post("/Product/SaveProduct", ProductForm(null, 0, name, true, "TravelDays", "0")), "id=\"code\">(CP\\d+)<").Groups[1].Value;
                site.Post("/Channels/SaveChannels", Site.Form("InformationNum", code, "ChannelsType", "1", "RewardMoney", "10"));
                var channels = site.Post("/Channels/SaveChannels", Site.Form("InformationNum", code, "ChannelsType", "2", "RewardMoney", "10"));
                Assert.Contains("/MarketingRule/SetQuotaMarketingRule?InformationCode=" + code, channels);
                // The channels are named from their type: 1 as B2C, 2 as B2B.
                Assert.Equal("B2C\nB2B", Site.Sql("select ChannelsName from HotChannels where InformationNum = '" + code + "' order by ChannelsType"));

                var supplier = Regex.Match(site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", Site.Unique("酒店集团"), "Supplier.SupplierType", "1")), "id=\"code\">(GYS\\d+)<").Groups[1].Value;
                var hotel = Site.Unique("酒店");
                site.Post("/Resource/AddResource", Site.Form("HotResources.Supplier", supplier, "HotResources.ResourcesName", hotel, "HotResources.ResourcesType", "1", "HotResources.IsFixed", "1", "HotResources.CurrencyType", "1", "HotResources.Exchange_rate", "1", "HotResources.ReservePrice", "800"));
                site.Post("/Resource/AddResource", Site.Form("HotResources.Supplier", supplier, "HotResources.ResourcesName", hotel + "门票", "HotResources.ResourcesType", "3", "HotResources.IsFixed", "2", "HotResources.CurrencyType", "1", "HotResources.Exchange_rate", "1", "HotResources.ReservePrice", "80"));
                // Ordered by id, index 0 is the fixed hotel and index 1 the non-fixed ticket. The
                // picker must offer the ticket.
                var resources = Site.Sql("select ResourcesCode from HotResources where ResourcesName like '" + hotel + "%' order by ResourcesId").Split('\n');
                Assert.Equal("渠道B2C没有有效配额;</br>渠道B2B没有有效配额;</br>", site.Post("/Product/SearchProductData", Site.Form("InformationCode", code)));

                // A day 40 days ahead keeps the quota dates in the future. Each channel gets
                // quotas for that day and the next, each with both resources.
                var day = DateTime.Today.AddDays(40);
                foreach (var channel in Site.Sql("select ChannelsCode from HotChannels where InformationNum = '" + code + "'").Split('\n'))
                {
                    var picker = site.Get("/Quota/SearchResourcesList?InformationCode=" + code + "&ChannelsCode=" + channel + "&IsValid=2&HotResources.ResourcesName=" + Uri.EscapeDataString(hotel));
                    Assert.Contains("name=\"SelResources\" value=\"" + resources[1] + "\"", picker);
                    // SelResources is posted twice, so the pairs are built directly; Site.Form
                    // stores fields by key and would keep only one of them.
                    var quotas = site.Post("/Quota/SaveQuotas", new FormUrlEncodedContent(new[] {
                        Pair("InformationCode", code), Pair("QuotaModel.ChannelsCode", channel), Pair("StartDate", day.ToString("yyyy-MM-dd")), Pair("EndDate", day.AddDays(1).ToString("yyyy-MM-dd")),
                        Pair("QuotaModel.BasicQuota", "20"), Pair("QuotaModel.AdultSellPrice", "3000"), Pair("QuotaModel.StorePrice", "3500"), Pair("SelResources", resources[0]), Pair("SelResources", resources[1]) }));
                    Assert.Contains("Month=" + day.ToString("yyyy-MM"), quotas);
                }
                // Each lock call returns the quota row, which must now show as locked.
                foreach (var id in Site.Sql("select QuotaId from HotQuota where InformationNum = '" + code + "'").Split('\n'))
                    Assert.Contains("<td>已锁定</td>", site.Post("/Quota/UpdateQuotaIsLock", Site.Form("id", id, "value", "1", "index", "1")));
                // Two channels times two days times two resources gives 8 quota-resource links.
                Assert.Equal("8", Site.Sql("select count(*) from HotQuotaResources r join HotQuota q on q.QuotaCode = r.QuotaCode where q.InformationNum = '" + code + "'"));
                Assert.Equal("产品录入完整!!", site.Post("/Product/SearchProductData", Site.Form("InformationCode", code)));

                Act(site, "SubmitAudit", code);
                Act(site, "AuditProduct", code);
                Act(site, "SetProductOnLine", code);
                Assert.Contains("<td>已上线</td>", site.Post("/ProductManagement/SearchHandledProduct", Site.Form("Info.InformationName", name)));
                Assert.Equal("5", Site.Sql("select State from HotInformation where InformationCode = '" + code + "'"));

                var quota = Site.Sql("select QuotaCode from HotQuota where InformationNum = '" + code + "' order by QuotaId limit 1");
                site.Post("/MarketingRule/SaveMarketingRule", Site.Form("QuotaCode", quota, "Models[0].RuleType", "1", "Models[0].RuleNum", "30", "Models[0].Discount", "200"));
                // Rule type 1 with 30 days is listed as a valid advance-booking rule on the quota.
                Assert.Contains("<td>提前预订（天）</td><td>有效</td>", site.Get("/Quota/SearchMarketingByQuota?QuotaCode=" + quota));
                Assert.Contains("<td>" + code + "</td><td>" + name + "</td>", site.Get("/Resource/SearchRelationProduct?ResourcesCode=" + resources[0]));
                Assert.Contains(quota, site.Get("/Resource/SearchProductRelationResourcesQuotaDetailByMonth?InformationCode=" + code + "&ResourcesCode=" + resources[0] + "&ChannelsCode=" + Site.Sql("select ChannelsCode from HotQuota where QuotaCode = '" + quota + "'") + "&Month=" + day.ToString("yyyy-MM")));
            }
        }

        private static KeyValuePair<string, string> Pair(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }

        [Fact]
        public void RemarksWarningEmailNameCheckAndLookUps()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("备注");
                var code = AddProduct(site, name);
                Assert.Contains("SaveProductNoPassRemarks", site.Get("/Product/AddNoPassRemark?InformationCode=" + code));
                // Each remark save answers Y. The remark list shows the off-line remark before the
                // failed-audit one, with that one's HTML encoded.
                Assert.Equal("Y", site.Post("/Product/SaveProductNoPassRemarks", Site.Form("InformationCode", code, "Remarks", "<p>资料不全</p>")));
                Assert.Equal("Y", site.Post("/Product/SaveProductOffLineRemarks", Site.Form("InformationCode", code, "Remarks", "暂停销售")));
                Assert.Matches("<td>下线</td><td>暂停销售</td>[\\s\\S]*<td>审核不通过</td><td>&lt;p&gt;资料不全&lt;/p&gt;</td>", site.Get("/Product/SearchProductRemark?InformationCode=" + code));

                Assert.Equal("True", site.Post("/Product/SaveProductWarningEmail", Site.Form("InformationCode", code, "WarningEmail", "pm@example.com")));
                Assert.Contains("value=\"pm@example.com\"", site.Get("/Product/UpdateWarningEmail?InformationCode=" + code));
                var tab = site.Get("/Product/ShowTabModifyProduct?InformationCode=" + code);
                Assert.Contains("暂停销售", tab);
                Assert.Contains("pm@example.com", tab);

                // The name check answers Y when the name is taken and no product code is given,
                // and N when it is checked against the product that owns it.
                Assert.Equal("Y", site.Post("/Product/CheckProductNameIsExists", Site.Form("InformationName", name, "InformationCode", "")));
                Assert.Equal("N", site.Post("/Product/CheckProductNameIsExists", Site.Form("InformationName", name, "InformationCode", code)));

                // Opening the detail tab counts a view; the first opening shows 1.
                Assert.Contains("<th>查看次数</th><td>1</td>", site.Get("/Product/ShowTabDetailProduct?InformationCode=" + code));
                site.Post("/Product/UpdateIshandle", Site.Form("InformationCode", code));
                Assert.Equal("1", Site.Sql("select IsHandled from HotInformation where InformationCode = '" + code + "'"));

                // The look-up returns the urgency options as a JSON array of Key/Value pairs.
                Assert.Equal("[{\"Key\":\"1\",\"Value\":\"普通\"},{\"Key\":\"2\",\"Value\":\"紧急\"},{\"Key\":\"3\",\"Value\":\"特急\"}]", site.Post("/Product/QueryXMLData", Site.Form("nodeName", "Urgency")));
                Assert.Contains("\"OrganName\":\"同业销售部\"", site.Get("/Product/SearchOrgans"));
                Assert.Contains("\"Value\":\"长线\"", site.Post("/ProductManagement/GetLineType", Site.Form()));
            }
        }

        [Fact]
        public void StaffWithoutTheFunctionsCannotAddOrAuditProducts()
        {
            using (var admin = Site.SignedIn())
            using (var site = new Site())
            {
                var code = AddProduct(admin, Site.Unique("权限"));
                Act(admin, "SubmitAudit", code);
                // The second session signs in as a staff account that is refused the add and audit
                // pages and the on-line action. SetOnLine's reply is not checked, but State reads
                // 12 afterwards, not 5, so the product did not go on line.
                site.Post("/User/Login", Site.Form("Logincode", "tyseller", "Password", "admin123"));
                Assert.Contains("无权访问", site.Get("/Product/AddProduct"));
                Assert.Contains("无权访问", Act(site, "AuditProduct", code));
                Assert.Contains("无权访问", Act(site, "SetProductOnLine", code));
                site.Post("/ProductManagement/SetOnLine", Site.Form("code", code, "state", "5"));
                Assert.Equal("12", Site.Sql("select State from HotInformation where InformationCode = '" + code + "'"));
            }
        }
    }
}
