/*
 * Drives the CRM member pages end to end through a signed-in Site session: member search and
 * paging, audit and stop toggles, detail and edit views, customer-record uploads, and consultation
 * listing and replies. Two helpers build multipart bodies from form fields plus an optional small
 * text file, and ConsultId pulls a consultation's numeric id out of a title-filtered list page.
 * All tests act on the same seeded records, so the order of writes inside a test decides the state
 * the other tests see. Values from Site.Unique let each assertion pick out the write made by its
 * own test.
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
    /// CRM members (seeded in db/11-crmmember.sql: M000001/HY000001 张晓明, M000002/HY000002 李华, 11 consultations).
    /// </summary>
    public class CrmMemberTests
    {
        /// <summary>
        /// Each field becomes a UTF-8 string part named by its key. When fileName is non-null, a
        /// part named fileUpload is added whose bytes are the text "file " followed by the name, so
        /// a test can later download the stored file and compare its body exactly. A null fileName
        /// sends only the form fields, which the empty-reply test relies on.
        /// </summary>
        private static MultipartFormDataContent Multipart(string fileName, Dictionary<string, string> fields)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in fields)
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            if (fileName != null)
                content.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("file " + fileName)), "fileUpload", fileName);
            return content;
        }

        /// <summary>
        /// Always targets member M000001 and customer HY000001 with nature 2 and pay type 2. Only
        /// the file name and charger vary, so a test can tell which upload and which charger were
        /// saved last.
        /// </summary>
        private static MultipartFormDataContent DistributorForm(string fileName, string chargerName)
        {
            return Multipart(fileName, Site.Form("CrmMember.MemCode", "M000001", "CrmDistributorsInfo.DistributorsCode", "HY000001",
                "CrmDistributorsInfo.Name", "张晓明", "CrmDistributorsInfo.Nature", "2", "CrmDistributorsInfo.PayType", "2",
                "CrmDistributorsInfo.ChargerName", chargerName, "CrmDistributorsInfo.Phone", "021-64000000", "CrmDistributorsInfo.Address", "上海市徐汇区漕溪北路1号"));
        }

        private static string ConsultId(Site site, string title)
        {
            var list = site.Get("/CrmMember/GetCrmMemberConsult?CrmMemberConsultInfo.Title=" + Uri.EscapeDataString(title));
            // Takes the first consultId=digits in the list HTML. If the title matches nothing,
            // Groups[1].Value is an empty string rather than an exception, and the next request
            // goes out with an empty id.
            return Regex.Match(list, "consultId=(\\d+)").Groups[1].Value;
        }

        [Fact]
        public void MembersAreSearchedAndPagedWithTheirLabels()
        {
            using (var site = Site.SignedIn())
            {
                var menu = site.Get("/Home/Default");
                Assert.Contains("/CrmMember/InitAuditCrmMember", menu);
                Assert.Contains("name=\"MemSource\"", site.Get("/CrmMember/InitAuditCrmMember"));
                // State is left empty and MemSource=2 is the filter. Only M000002 should come
                // back, with its level and source shown as text labels rather than codes.
                var found = site.Get("/CrmMember/GetCrmMemberInfo?Name=" + Uri.EscapeDataString("李华") + "&State=&MemSource=2");
                Assert.Contains("<td>M000002</td>", found);
                Assert.Contains("<td>银卡会员</td>", found);
                Assert.Contains("<td>呼叫中心</td>", found);
                Assert.DoesNotContain("M000001", found);
                // The percent-encoded query value in the result links shows that the search is
                // carried into the paging links.
                Assert.Contains("CrmMember.Name=%e6%9d%8e%e5%8d%8e", found);
                // Source 1 lists M000001 on page 1, and page 2 has no member row at all, so that
                // source fits on one page.
                var page1 = site.Get("/CrmMember/CrmMemberPaging?PagedSetting.PagedIndex=1&CrmMember.MemSource=1");
                Assert.Contains("<td>M000001</td>", page1);
                Assert.DoesNotContain("M000002", page1);
                Assert.DoesNotContain("<td>M0000", site.Get("/CrmMember/CrmMemberPaging?PagedSetting.PagedIndex=2&CrmMember.MemSource=1"));
            }
        }

        [Fact]
        public void AuditAndStopChangeTheMember()
        {
            using (var site = Site.SignedIn())
            {
                // isAudit 3 renders as not passed and 2 as passed, while an empty isAudit returns
                // "false". Ending on 2 leaves M000002 passed, which the detail test expects.
                Assert.Equal("true", site.Post("/CrmMember/AuditCrmMember", Site.Form("membercode", "M000002", "code", "HY000002", "isAudit", "3")));
                Assert.Contains("<td>审核未通过</td>", site.Get("/CrmMember/GetCrmMemberInfo?MemCode=M000002"));
                Assert.Equal("true", site.Post("/CrmMember/AuditCrmMember", Site.Form("membercode", "M000002", "code", "HY000002", "isAudit", "2")));
                Assert.Contains("<td>审核通过</td>", site.Get("/CrmMember/GetCrmMemberInfo?MemCode=M000002"));
                Assert.Equal("false", site.Post("/CrmMember/AuditCrmMember", Site.Form("membercode", "M000002", "code", "HY000002", "isAudit", "")));

                // StopCrmMember answers with the detail page. isValid 0 shows the member as
                // invalid and offers the enable action; 1 shows it as valid and offers the stop
                // action. The second call puts the member back to valid for the other tests.
                var stopped = site.Post("/CrmMember/StopCrmMember", Site.Form("membercode", "M000002", "code", "HY000002", "isValid", "0"));
                Assert.Contains("<th>是否有效</th><td>无效</td>", stopped);
                Assert.Contains("启用会员", stopped);
                Assert.Contains("<td>无效</td>", site.Get("/CrmMember/GetCrmMemberInfo?MemCode=M000002"));
                var restarted = site.Post("/CrmMember/StopCrmMember", Site.Form("membercode", "M000002", "code", "HY000002", "isValid", "1"));
                Assert.Contains("<th>是否有效</th><td>有效</td>", restarted);
                Assert.Contains("停用会员", restarted);
            }
        }

        [Fact]
        public void DetailShowsTheMemberTheCustomerRecordAndThePoints()
        {
            using (var site = Site.SignedIn())
            {
                var detail = site.Get("/CrmMember/InitCrmMemberDetail?membercode=M000002&code=HY000002");
                Assert.Contains("<td>lihua@example.com</td>", detail);
                Assert.Contains("<th>会员状态</th><td>正常</td>", detail);
                Assert.Contains("<th>客户编号</th><td>HY000002</td>", detail);
                Assert.Contains("<th>审核状态</th><td>审核通过</td>", detail);
                // The -200 points row and the total of 460 come straight from the seeded points
                // data, so any change to that seed changes these values.
                Assert.Contains("<td>-200</td><td>积分兑换</td>", detail);
                Assert.Contains("<span id=\"integralTotal\">460</span>", detail);
            }
        }

        [Fact]
        public void PersonIsEdited()
        {
            using (var site = Site.SignedIn())
            {
                var editor = site.Get("/CrmMember/InitEditCrmMember?membercode=M000001&code=HY000001");
                Assert.Contains("name=\"CrmMember.Mobile\"", editor);
                // Only checks that some option in the editor is preselected, not which one.
                Assert.Contains("<option selected=\"selected\"", editor);
                var address = Site.Unique("漕溪北路");
                // LevelCode 3 must later render as the gold-card label. The unique address
                // separates this write from values saved by earlier runs.
                var detail = site.Post("/CrmMember/UpdateCrmMember", Site.Form("CrmMember.MemCode", "M000001", "CrmDistributorsInfo.DistributorsCode", "HY000001",
                    "CrmMember.Name", "张晓明", "CrmMember.Mobile", "13800000001", "CrmMember.Email", "zhangxm@example.com", "CrmMember.Address", address, "CrmMember.LevelCode", "3"));
                Assert.Contains("会员信息修改成功！", detail);
                var person = site.Get("/CrmMember/InitBackEditCrmMember?membercode=M000001&code=HY000001");
                Assert.Contains("<td>" + address + "</td>", person);
                Assert.Contains("<td>金卡会员</td>", person);
            }
        }

        [Fact]
        public void CustomerRecordIsEditedWithAnUploadedFile()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("name=\"fileUpload\"", site.Get("/CrmMember/InitEditCrmMemberDistributor?membercode=M000001&code=HY000001"));
                var charger = Site.Unique("张");
                var file = Site.Unique("contract") + ".txt";
                Assert.Contains("客户信息修改成功！", site.Post("/CrmMember/UpdateCrmMemberDistributor", DistributorForm(file, charger)));
                var record = site.Get("/CrmMember/InitBackCrmMemberDistributor?membercode=M000001&code=HY000001");
                Assert.Contains("<td>" + charger + "</td>", record);
                Assert.Contains("<th>性质</th><td>批发商</td>", record);
                // The stored name is any prefix, then an underscore, then the original file name,
                // under BaseUrl/upload/documents. An empty group means the contract link is
                // missing.
                var stored = Regex.Match(record, "id=\"contractPath\" href=\"" + Regex.Escape(Site.BaseUrl) + "/upload/documents/([^\"]*_" + file + ")\"").Groups[1].Value;
                Assert.NotEqual("", stored);
                // The downloaded body must equal the bytes Multipart wrote, which proves the saved
                // file is the uploaded one.
                Assert.Equal("file " + file, site.Get("/upload/documents/" + Uri.EscapeDataString(stored)));
            }
        }

        [Fact]
        public void ExecutableUploadsAreRefusedAndTheOldFileKept()
        {
            using (var site = Site.SignedIn())
            {
                var file = Site.Unique("contract") + ".txt";
                // A valid .txt is saved first, so there is a known file that each refused upload
                // must leave in place.
                site.Post("/CrmMember/UpdateCrmMemberDistributor", DistributorForm(file, "张晓明"));
                // The upper-case .BAT checks that the extension test ignores case.
                foreach (var bad in new[] { ".exe", ".BAT", ".msi" })
                {
                    var name = Site.Unique("setup") + bad;
                    site.Post("/CrmMember/UpdateCrmMemberDistributor", DistributorForm(name, "张晓明"));
                    var record = site.Get("/CrmMember/InitBackCrmMemberDistributor?membercode=M000001&code=HY000001");
                    // After every refused post, the record still links the earlier .txt and never
                    // shows the refused name.
                    Assert.Contains("_" + file + "\"", record);
                    Assert.DoesNotContain(name, record);
                }
            }
        }

        [Fact]
        public void ConsultationsAreListedFilteredAndPaged()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/CrmMember/InitConsult", site.Get("/Home/Default"));
                var first = site.Get("/CrmMember/InitConsult");
                // The 11 seeded consultations fill two pages. The later title appears only on page
                // 2, which the next request confirms.
                Assert.Contains("共 11 条，第 1/2 页", first);
                Assert.Contains("<td>马尔代夫蜜月</td>", first);
                Assert.DoesNotContain("云南六日游出发日期", first);
                var second = site.Get("/CrmMember/CrmMemberConsultPaging?PagedSetting.PagedIndex=2");
                Assert.Contains("<td>云南六日游出发日期</td>", second);
                // LineType 2 combined with a partial member name leaves 2 rows labelled outbound.
                // The filter also reappears in the page links.
                var outbound = site.Get("/CrmMember/GetCrmMemberConsult?CrmMemberConsultInfo.LineType=2&CrmMemberConsultInfo.MemName=" + Uri.EscapeDataString("张"));
                Assert.Contains("共 2 条", outbound);
                Assert.Contains("<td>出境游</td>", outbound);
                Assert.Contains("CrmMemberConsultInfo.LineType=2", outbound);
            }
        }

        [Fact]
        public void ConsultationIsOpenedAndRepliedWithAFile()
        {
            using (var site = Site.SignedIn())
            {
                var id = ConsultId(site, "周末杭州游");
                Assert.Contains("周末两日游含门票吗？", site.Get("/CrmMember/InitReplayConsult?consultId=" + id));
                var reply = Site.Unique("含门票");
                var file = Site.Unique("route") + ".txt";
                // The reply page must show the success text, the unique reply, the system
                // administrator as replier, and a replyFile link whose stored name ends with an
                // underscore and the uploaded name.
                var page = site.Post("/CrmMember/ReplayConsult", Multipart(file, Site.Form("CrmMemberConsultInfo.Id", id, "CrmMemberConsultInfo.RepposterContent", reply)));
                Assert.Contains("修改成功", page);
                Assert.Contains("id=\"reply\">" + reply + "</td>", page);
                Assert.Contains("<th>回复人</th><td>系统管理员</td>", page);
                var stored = Regex.Match(page, "id=\"replyFile\" href=\"[^\"]*/upload/documents/([^\"]*_" + file + ")\"").Groups[1].Value;
                Assert.Equal("file " + file, site.Get("/upload/documents/" + Uri.EscapeDataString(stored)));
                // After the reply, the consultation is listed under State=1.
                Assert.Contains("<td>周末杭州游</td>", site.Get("/CrmMember/GetCrmMemberConsult?CrmMemberConsultInfo.State=1"));
            }
        }

        [Fact]
        public void ReplyNeedsContentAndRefusesExecutables()
        {
            using (var site = Site.SignedIn())
            {
                var id = ConsultId(site, "苏州园林一日游");
                // Empty content with no file produces the validation message instead of saving.
                var empty = site.Post("/CrmMember/ReplayConsult", Multipart(null, Site.Form("CrmMemberConsultInfo.Id", id, "CrmMemberConsultInfo.RepposterContent", "")));
                Assert.Contains("请填写回复内容!", empty);
                var reply = Site.Unique("集合地点");
                var name = Site.Unique("virus") + ".exe";
                // The executable attachment is dropped, but the reply text is still saved and
                // shown.
                var page = site.Post("/CrmMember/ReplayConsult", Multipart(name, Site.Form("CrmMemberConsultInfo.Id", id, "CrmMemberConsultInfo.RepposterContent", reply)));
                Assert.Contains("id=\"reply\">" + reply + "</td>", page);
                Assert.DoesNotContain(name, page);
            }
        }
    }
}
