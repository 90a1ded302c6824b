/*
 * Drives the call-centre screens over HTTP with a signed-in Site and checks pages, JSON replies
 * and rows through Site.Sql. A GET of CallsScreen for members, or of CallCenterDis/InitPage for
 * distributors, stands for the incoming call: it decides which screen is shown and sets the caller
 * that later posts such as AddMemberOrder and ModifyPhoneSummary act on, so tests open it first.
 * Register, AccountOf and Account set up members and read their accounts, and AddNote saves a call
 * note and returns its code. Two tests reuse BookingTests.OnLineProduct and BookingTests.Order to
 * give the screens orders to show.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    /// <summary>
    /// Call centre: member and distributor screen-pops (as the call-centre client opens them), members, contacts,
    /// points, travel card, call notes, leaving reports and agents. Member levels are seeded in db/31-callcenter.sql.
    /// </summary>
    public class CallCenterTests
    {
        /// <summary>
        /// Shared by every test of the class. Draws happen only under the lock in NewMobile,
        /// because Random is not thread-safe.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// "139" plus eight random digits from 10000000 to 99999998 gives an 11-digit mobile.
        /// </summary>
        private static string NewMobile()
        {
            lock (Numbers) return "139" + Numbers.Next(10000000, 99999999);
        }

        /// <summary>Registers a member through the screen-pop's form; returns its MemberId.</summary>
        private static string Register(Site site, string name, string mobile, string levelId = "28")
        {
            // MemberId 0 creates a member, and the reply is the plain text 注册成功！. The member is
            // then read back by mobile, so each call needs a mobile no other member has.
            Assert.Equal("注册成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", name,
                "MemberModel.Mobile", mobile, "MemberModel.LevelId", levelId)));
            return Site.Sql("select MemberId from CrmMember where Mobile = '" + mobile + "'");
        }

        private static string AccountOf(string mobile)
        {
            // Looks the account up by mobile, so it finds the member only while its mobile is
            // unchanged. The edit test reads the account before changing the mobile.
            return Site.Sql("select AccountId from CrmMember where Mobile = '" + mobile + "'");
        }

        private static string Account(string accountId, string columns)
        {
            // Reads the given comma-separated columns of one account. The tests compare the reply
            // as tab-separated values in that column order.
            return Site.Sql("select " + columns + " from MemAccount where AccountId = '" + accountId + "'");
        }

        private static string AddNote(Site site, string customerNum, string name, string request)
        {
            // SavePhoneSummany answers with the refreshed note list, which must already contain
            // the new request. Business type 1, product type 2 and a 65-second talk time are
            // fixed.
            var list = site.Post("/CallCenter/SavePhoneSummany", Site.Form("CrmPhoneSummany.CustomerNum", customerNum, "CrmPhoneSummany.CustomerName", name,
                "CrmPhoneSummany.BusinessType", "1", "CrmPhoneSummany.ProductType", "2", "CrmPhoneSummany.TalkTime", "65", "CrmPhoneSummany.Request", request));
            Assert.Contains(request, list);
            // The note is found by its request text, so callers pass a Site.Unique request to get
            // exactly one match.
            return Site.Sql("select SummanyCode from CrmPhoneSummany where Request = '" + request + "'");
        }

        [Fact]
        public void IncomingCallOpensTheMembersScreenWithItsPanels()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                var name = Site.Unique("来电");
                var memberId = Register(site, name, mobile);
                var account = AccountOf(mobile);
                // an earlier call, in which the member booked a tour
                site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
                // The product has a B2C price only. The order below is accepted because the
                // screen-pop just before made this member the caller.
                var product = BookingTests.OnLineProduct(site, Site.Unique("三亚5日游"), "2031-08-01", 3000, 0);
                var order = site.Post("/Booking/AddMemberOrder", BookingTests.Order(product, "2031-08-01", 1, 0, "3000|1500|0|3000")).Trim('"');
                // A contact with just a name; the screen later shows its pinyin.
                site.Post("/CallCenter/AddMem_Passenger", Site.Form("MemPassengerModel.AccountId", account, "MemPassengerModel.Name", "王小明"));
                Assert.Equal("\"success\"", site.Post("/CallCenter/AddMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account,
                    "HisMemberPointsEventModel.Points", "40", "HisMemberPointsEventModel.EventSource", "2")));

                // a long-distance call comes with a leading 0
                var screen = site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=0" + mobile);
                // The 0 before the mobile still finds the member. The screen shows the name and
                // level, the earlier order, the contact's pinyin and the member id in the edit
                // form.
                Assert.Contains("客户：" + name + "　级别：直客", screen);
                Assert.Contains("<td>" + order + "</td>", screen);
                Assert.Contains("<td>wangxiaoming</td>", screen);
                Assert.Contains("name=\"MemberModel.MemberId\" value=\"" + memberId + "\"", screen);

                // the panels' links load their pages into the panels, as the screen's script asks for them
                var note = AddNote(site, memberId, name, Site.Unique("咨询"));
                // The screen is reloaded so that its call-note panel includes the note just added.
                screen = site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
                // There must be exactly five panel links. Each one, fetched as Ajax with &amp;
                // unescaped, returns a table fragment that repeats its own link.
                var links = Regex.Matches(screen, "<a class=\"page\" href=\"([^\"]+)\"");
                Assert.Equal(5, links.Count);
                foreach (Match link in links)
                {
                    var panel = site.Ajax(link.Groups[1].Value.Replace("&amp;", "&"));
                    Assert.StartsWith("<table id=", panel.Trim());
                    Assert.Contains(link.Groups[1].Value, panel);
                }
                // The first panel is the call-note list.
                Assert.Contains("<td>" + note + "</td>", site.Ajax(links[0].Groups[1].Value.Replace("&amp;", "&")));

                // CallsScreenQuery finds the member by name instead of by number and shows the
                // points history, including the 40 activity-reward points added above.
                var query = site.Get("/CallCenter/CallsScreenQuery?loginMobile1=&Name=" + Site.Q(name) + "&loginMobile=&Tel=");
                Assert.Contains("<td>增加</td><td>活动奖励</td><td>40</td>", query);
                Assert.Contains("<td>" + order + "</td>", site.Ajax("/CallCenter/SearchOrderList?Query.MemberId=" + memberId));
                Assert.Contains("<td>活动奖励</td>", site.Ajax("/CallCenter/GetMemPointEventList?Query.AccountId=" + account));
            }
        }

        [Fact]
        public void UnknownCallerGetsTheRegisterFormWithTheShortLevelList()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                var screen = site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
                Assert.Contains("<h2>登记会员", screen);
                Assert.Contains("name=\"MemberModel.Mobile\" value=\"" + mobile + "\"", screen);
                // The register form offers a short level list with 28 (直客) preselected. The fuller
                // list, with 金卡会员, is fetched separately from GetLevelName.
                Assert.Contains("<option value=\"28\" selected=\"selected\">直客", screen);
                Assert.DoesNotContain("金卡会员", screen);
                Assert.Contains("金卡会员", site.Post("/CallCenter/GetLevelName", Site.Form()));
            }
        }

        [Fact]
        public void MembersAreRegisteredAndEdited()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                var name = Site.Unique("赵六");
                var memberId = Register(site, name, mobile);
                // A new member is stored with level 28 and MemSource 2, and its account starts
                // empty: 0 points, 0 total and a 0.00 balance.
                Assert.Equal(name + "\t28\t2", Site.Sql("select Name, LevelId, MemSource from CrmMember where MemberId = " + memberId));
                Assert.Equal("0\t0\t0.00", Account(AccountOf(mobile), "Points, TotalPoints, TravelCardBalance"));

                // the CRM member search finds the member, by name and with no condition, and its 详情 opens
                var memCode = Site.Sql("select MemCode from CrmMember where MemberId = " + memberId);
                var found = site.Get("/CrmMember/GetCrmMemberInfo?Name=" + Site.Q(name));
                Assert.Contains("<td>" + memCode + "</td>", found);
                Assert.Contains("<td>普通会员</td>", found);
                Assert.Contains("<td>" + memCode + "</td>", site.Get("/CrmMember/GetCrmMemberInfo"));
                // The 详情 link is taken from the search result, with &amp; unescaped, and opened.
                // The detail shows the customer number as HY followed by MemCode without its first
                // character.
                var detail = site.Get(Regex.Match(found, "href=\"(/CrmMember/InitCrmMemberDetail[^\"]+)\">详情").Groups[1].Value.Replace("&amp;", "&"));
                Assert.Contains("<td>" + mobile + "</td><th>邮箱</th>", detail);
                Assert.Contains("<th>客户编号</th><td>HY" + memCode.Substring(1) + "</td><th>客户名称</th><td>" + name + "</td>", detail);
                Assert.Contains("<th>添加人</th><td>系统管理员</td>", detail);

                var newMobile = NewMobile();
                var renamed = Site.Unique("赵六六");
                // A non-zero MemberId edits that member. The member's current mobile goes in
                // MemberModel.PostCode beside the new MemberModel.Mobile, and the reply is 修改成功！.
                // The new name, mobile, login name and level 3 are all stored.
                Assert.Equal("修改成功！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", memberId, "MemberModel.PostCode", mobile,
                    "MemberModel.CnName", renamed, "MemberModel.Mobile", newMobile, "MemberModel.LoginName", "zhao" + memberId, "MemberModel.LevelId", "3")));
                Assert.Equal(renamed + "\t" + newMobile + "\tzhao" + memberId + "\t3", Site.Sql("select Name, Mobile, LoginName, LevelId from CrmMember where MemberId = " + memberId));
                // QueryMember returns key and value pairs of member id and name for members
                // matching the key text.
                Assert.Contains("[{\"Key\":\"" + memberId + "\",\"Value\":\"" + renamed + "\"}]", site.Post("/CallCenter/QueryMember", Site.Form("key", renamed)));
            }
        }

        [Fact]
        public void MemberExistsChecksGuardMobileAndNickname()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                var other = NewMobile();
                var memberId = Register(site, "孙七", mobile);
                Register(site, "周八", other);
                // CheckDataIsExists takes the value and the field name joined by a comma and
                // answers Y or N.
                Assert.Equal("Y", site.Get("/CallCenter/CheckDataIsExists?value=" + mobile + ",mobile"));
                Assert.Equal("N", site.Get("/CallCenter/CheckDataIsExists?value=" + NewMobile() + ",mobile"));
                // The email check answers Y for an address already on record.
                Assert.Equal("Y", site.Get("/CallCenter/CheckEmailIsExists?value=lihua@example.com"));
                Assert.Equal("N", site.Get("/CallCenter/CheckLoginNameIsExists?value=" + Site.Unique("n")));

                // A new member with a taken mobile is refused, and so is an edit that moves a
                // member onto another member's mobile. In edits, PostCode carries the member's own
                // current mobile.
                Assert.Equal("手机号码已经存在，请重新填写！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", "0", "MemberModel.CnName", "重复", "MemberModel.Mobile", mobile, "MemberModel.LevelId", "28")));
                Assert.Equal("手机号码已经存在，请重新填写！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", memberId, "MemberModel.PostCode", mobile,
                    "MemberModel.CnName", "孙七", "MemberModel.Mobile", other, "MemberModel.LevelId", "28")));
                var nick = Site.Unique("nick");
                // The nickname is set in the database on the other member, so the edit below
                // collides with it.
                Site.Sql("update CrmMember set LoginName = '" + nick + "' where Mobile = '" + other + "'");
                Assert.Equal("Y", site.Get("/CallCenter/CheckLoginNameIsExists?value=" + nick));
                Assert.Equal("该昵称已经存在，请重新填写！", site.Post("/CallCenter/SaveMember", Site.Form("MemberModel.MemberId", memberId, "MemberModel.PostCode", mobile,
                    "MemberModel.CnName", "孙七", "MemberModel.Mobile", mobile, "MemberModel.LoginName", nick, "MemberModel.LevelId", "28")));
                // None of the refused saves changed the member: its name and mobile are the same
                // and its login name is still empty.
                Assert.Equal("孙七\t" + mobile + "\tNULL", Site.Sql("select Name, Mobile, LoginName from CrmMember where MemberId = " + memberId));
            }
        }

        [Fact]
        public void WelcomeTextGoesToNewMembersAboveTheGeneralLevel()
        {
            using (var site = Site.SignedIn())
            {
                var general = NewMobile();
                var direct = NewMobile();
                // A level-1 member gets no message, while a level-28 member gets the welcome text.
                Register(site, "一般", general, "1");
                Register(site, "直客", direct, "28");
                Assert.Equal("0", Site.Sql("select count(*) from SmsMessage where Mobile = '" + general + "'"));
                Assert.Contains("欢迎您加入悦行假期", Site.Sql("select Content from SmsMessage where Mobile = '" + direct + "'"));
                // each new member gets its own password, stored on the member
                var other = NewMobile();
                Register(site, "直客二", other, "28");
                // Two new members get different welcome messages, and the password column is
                // filled.
                Assert.NotEqual(Site.Sql("select Content from SmsMessage where Mobile = '" + direct + "'"), Site.Sql("select Content from SmsMessage where Mobile = '" + other + "'"));
                Assert.NotEqual("NULL", Site.Sql("select Password from CrmMember where Mobile = '" + other + "'"));
            }
        }

        [Fact]
        public void ContactsAreAddedEditedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                Register(site, "联系人会员", mobile);
                var account = AccountOf(mobile);
                // The add-contact form carries the account id as a field.
                Assert.Contains("name=\"MemPassengerModel.AccountId\" value=\"" + account + "\"", site.Get("/CallCenter/ToAddMemPassenger?AccountId=" + account + "&Mobile=" + mobile));
                site.Post("/CallCenter/AddMem_Passenger", Site.Form("MemPassengerModel.AccountId", account, "MemPassengerModel.Name", "王小明",
                    "MemPassengerModel.Mobile", "13700000001", "MemPassengerModel.CardNum", "310101199001011234", "MemPassengerModel.Sex", "1", "MemPassengerModel.Birthday", "1990-01-01",
                    "MemPassengerModel.CertifyType", "2", "MemPassengerModel.CertifyNo", "E1234567", "MemPassengerModel.HuZhaoCard", "E1234567", "MemPassengerModel.Tel", "021-55550001",
                    "MemPassengerModel.Email", "wxm@example.com", "MemPassengerModel.Address", "上海市人民路1号"));
                // The account has only this contact, so a single id comes back.
                var id = Site.Sql("select PassengerId from Mem_Passenger where AccountId = '" + account + "'");
                // The contact as GetMembertraveller returns it: a pinyin derived from the name,
                // CardNum under IDCard, and every field in a fixed order.
                Assert.Equal("[{\"Id\":" + id + ",\"AccountId\":\"" + account + "\",\"Name\":\"王小明\",\"PinYinName\":\"wangxiaoming\",\"Sex\":1,\"Birthday\":\"1990-01-01\",\"IDCard\":\"310101199001011234\","
                    + "\"HuZhaoCard\":\"E1234567\",\"CertifyType\":2,\"CertifyNo\":\"E1234567\",\"Mobile\":\"13700000001\",\"Tel\":\"021-55550001\",\"Email\":\"wxm@example.com\",\"Address\":\"上海市人民路1号\"}]",
                    site.Post("/Booking/GetMembertraveller", Site.Form("id", account)));

                var form = site.Get("/CallCenter/ToModifyMemPassenger?pId=" + id + "&Mobile=" + mobile);
                Assert.Contains("value=\"310101199001011234\"", form);
                Assert.Contains("<option value=\"2\" selected=\"selected\">护照</option>", form);
                Assert.Contains("value=\"1990-01-01\"", form);
                // The edit sends no CertifyNo, which is then stored as NULL. PinYin follows the
                // new name, and ModifiedBy records the signed-in user.
                site.Post("/CallCenter/ModifyMem_Passenger", Site.Form("MemPassengerModel.PassengerId", id, "MemPassengerModel.AccountId", account,
                    "MemPassengerModel.Name", "李四", "MemPassengerModel.Mobile", "13700000002", "MemPassengerModel.CardNum", "310101199001011234", "MemPassengerModel.Sex", "2",
                    "MemPassengerModel.Birthday", "1991-02-03", "MemPassengerModel.CertifyType", "1", "MemPassengerModel.Address", "杭州"));
                // Birthday comes back as a datetime with a zero time.
                Assert.Equal("李四\tlisi\t13700000002\t310101199001011234\t系统管理员\t2\t1991-02-03 00:00:00\t1\tNULL\t杭州",
                    Site.Sql("select Name, PinYin, Mobile, CardNum, ModifiedBy, Sex, Birthday, CertifyType, CertifyNo, Address from Mem_Passenger where PassengerId = " + id));
                Assert.Contains("<td>李四</td>", site.Ajax("/CallCenter/SearchMemPassenger?Query.AccountId=" + account + "&MemberModel.Mobile=" + mobile));

                // Deleting by pid leaves the account with no contacts.
                site.Post("/CallCenter/DeleteMem_Passenger", Site.Form("pid", id));
                Assert.Equal("0", Site.Sql("select count(*) from Mem_Passenger where AccountId = '" + account + "'"));
            }
        }

        [Fact]
        public void PointsAreAddedAndReducedAndTheTravelCardIsDebited()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                Register(site, "积分会员", mobile);
                var account = AccountOf(mobile);
                // EventSource 1 is used both times. Adding 100 then reducing 30 leaves 70 points,
                // 100 ever earned and 30 consumed.
                Assert.Equal("\"success\"", site.Post("/CallCenter/AddMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account,
                    "HisMemberPointsEventModel.Points", "100", "HisMemberPointsEventModel.EventSource", "1")));
                Assert.Equal("\"success\"", site.Post("/CallCenter/ReduceMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account,
                    "HisMemberPointsEventModel.Points", "30", "HisMemberPointsEventModel.EventSource", "1")));
                Assert.Equal("70\t100\t30", Account(account, "Points, TotalPoints, ConsumePoints"));
                // Event type 1 marks an addition and 2 a reduction. Only the reduction records an
                // amount: 30.00 for 30 points.
                Assert.Equal("1\t100\t0.00\n2\t30\t30.00", Site.Sql("select EventType, Points, Amount from HisMemberPointsEvent where AccountId = '" + account + "' order by EventId"));

                // A positive UsedCardPrice tops the card up by 500. The negative one debits 120,
                // leaves 380.00 and sends the member a message naming the 120 spent.
                site.Post("/CallCenter/AddTravelCardExpendHistory", Site.Form("MemTravelCardExpendHistoryModel.AccountId", account,
                    "MemTravelCardExpendHistoryModel.Mobile", mobile, "MemTravelCardExpendHistoryModel.UsedCardPrice", "500", "MemTravelCardExpendHistoryModel.ProductType", "8"));
                Assert.Equal("\"success\"", site.Post("/CallCenter/AddTravelCardExpendHistory", Site.Form("MemTravelCardExpendHistoryModel.AccountId", account,
                    "MemTravelCardExpendHistoryModel.Mobile", mobile, "MemTravelCardExpendHistoryModel.UsedCardPrice", "-120", "MemTravelCardExpendHistoryModel.ProductType", "1")));
                Assert.Equal("380.00", Account(account, "TravelCardBalance"));
                Assert.Contains("消费120元", Site.Sql("select Content from SmsMessage where Mobile = '" + mobile + "' order by Id desc limit 1"));
                var history = site.Ajax("/CallCenter/GetMemTravelCardExpendHistoryList?Query.AccountId=" + account);
                // The history shows product type 1 as 国内游, with the amount and the balance after
                // it.
                Assert.Contains("<td>国内游</td><td>-120.00</td><td>380.00</td>", history);
            }
        }

        [Fact]
        public void PointsAndTravelCardNeverGoBelowZero()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                Register(site, "余额会员", mobile);
                var account = AccountOf(mobile);
                // Each refusal answers Fail: reducing 1 point from 0, adding a non-numeric amount,
                // and debiting 1 from an empty card.
                Assert.Equal("\"Fail\"", site.Post("/CallCenter/ReduceMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account, "HisMemberPointsEventModel.Points", "1")));
                Assert.Equal("\"Fail\"", site.Post("/CallCenter/AddMemberPointsEvent", Site.Form("MemAccountModel.AccountId", account, "HisMemberPointsEventModel.Points", "abc")));
                Assert.Equal("\"Fail\"", site.Post("/CallCenter/AddTravelCardExpendHistory", Site.Form("MemTravelCardExpendHistoryModel.AccountId", account,
                    "MemTravelCardExpendHistoryModel.Mobile", mobile, "MemTravelCardExpendHistoryModel.UsedCardPrice", "-1")));
                // Nothing changed: the balances are still zero, there are no points or card
                // history rows, and no travel-card message was sent.
                Assert.Equal("0\t0\t0.00", Account(account, "Points, ConsumePoints, TravelCardBalance"));
                Assert.Equal("0\t0", Site.Sql("select (select count(*) from HisMemberPointsEvent where AccountId = '" + account + "'), (select count(*) from MemTravelCardExpendHistory where AccountId = '" + account + "')"));
                Assert.Equal("0", Site.Sql("select count(*) from SmsMessage where Content like '%旅游卡%' and Mobile = '" + mobile + "'"));
            }
        }

        [Fact]
        public void CallNotesAreAddedFromACallListedOpenedEditedSearchedAndExported()
        {
            using (var site = Site.SignedIn())
            {
                var mobile = NewMobile();
                var name = Site.Unique("小结");
                var memberId = Register(site, name, mobile);
                // With no call on the line, the note form answers false.
                Assert.Equal("false", site.Get("/CallCenter/ModifyPhoneSummary"));
                site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + mobile);
                // After the screen-pop, the note form is prefilled with the member as the
                // customer.
                Assert.Contains("name=\"CrmPhoneSummany.CustomerNum\" value=\"" + memberId + "\"", site.Get("/CallCenter/ModifyPhoneSummary"));
                var request = Site.Unique("想去日本");
                var code = AddNote(site, memberId, name, request);
                // The note stores type 0, the caller's mobile as LordsCall, the line number 4008
                // taken from loginMobile1, and the signed-in staff.
                Assert.Equal(memberId + "\t0\t" + mobile + "\t4008\tE0001\t系统管理员", Site.Sql("select CustomerNum, Type, LordsCall, CalledNumber, StaffCode, StaffName from CrmPhoneSummany where SummanyCode = '" + code + "'"));
                Assert.Contains("<td>" + code + "</td>", site.Ajax("/CallCenter/SearchPhoneSummany?Query.MemberId=" + memberId + "&Query.Type=0"));

                Assert.Contains(">" + request + "</textarea>", site.Get("/CallCenter/GetPhoneSummanyBySummanyCode?CrmPhoneSummany.SummanyCode=" + code));
                // The recording player points at the note's mp3 under the site's upload folder.
                Assert.Contains("src=\"" + Site.BaseUrl + "/upload/record/" + code + ".mp3\"", site.Get("/PhoneSummany/jPlayer?Title=" + code));
                // The CallCenter edit answers with a bare success. The PhoneSummany edit below
                // answers with a JSON string.
                Assert.Equal("success", site.Post("/CallCenter/ModifyPhoneSummany", Site.Form("CrmPhoneSummany.SummanyCode", code, "CrmPhoneSummany.CustomerName", name,
                    "CrmPhoneSummany.BusinessType", "2", "CrmPhoneSummany.Request", request + "7日")));
                Assert.Equal("2\t" + request + "7日", Site.Sql("select BusinessType, Request from CrmPhoneSummany where SummanyCode = '" + code + "'"));

                var found = site.Get("/PhoneSummany/SearchPhoneSummany?PhoneSummany.CustomerName=" + Site.Q(name));
                // The note search shows business type 2 as 预订, and a filter on type 1 drops the
                // note.
                Assert.Contains("<td>" + code + "</td><td>" + name + "</td><td>会员</td>", found);
                Assert.Contains("<td>预订</td>", found);
                Assert.DoesNotContain("<td>" + code + "</td>", site.Get("/PhoneSummany/SearchPhoneSummany?PhoneSummany.CustomerName=" + Site.Q(name) + "&PhoneSummany.BusinessType=1"));
                var second = AddNote(site, memberId, name, Site.Unique("第二条"));
                // With page size 1, page 2 holds the first note, so the list runs newest first,
                // and the total still counts both notes.
                var page2 = site.Ajax("/PhoneSummany/SearchPhoneSummany?PhoneSummany.CustomerName=" + Site.Q(name) + "&PagedSetting.PagedIndex=2&PagedSetting.PagedSize=1");
                Assert.Contains("共 2 条", page2);
                Assert.Contains("<td>" + code + "</td>", page2);
                Assert.DoesNotContain(second, page2);

                Assert.Contains(">" + request + "7日</textarea>", site.Get("/PhoneSummany/GetPhoneSummanyBySummanyCode?PhoneSummany.SummanyCode=" + code));
                Assert.Equal("\"success\"", site.Post("/PhoneSummany/ModifyPhoneSummany", Site.Form("PhoneSummany.SummanyCode", code, "PhoneSummany.CustomerName", name,
                    "PhoneSummany.BusinessType", "3", "PhoneSummany.Request", "投诉")));
                Assert.Equal("3\t投诉", Site.Sql("select BusinessType, Request from CrmPhoneSummany where SummanyCode = '" + code + "'"));

                // The export is read through Send to get its headers and raw bytes. It is
                // tab-separated GB2312 text with a header row, then one row per note.
                var export = site.Send(new HttpRequestMessage(HttpMethod.Get, Site.BaseUrl + "/PhoneSummany/ExportExcel?PhoneSummany.CustomerName=" + Site.Q(name)));
                Assert.Equal("application/ms-excel", export.Content.Headers.ContentType.MediaType);
                var text = Encoding.GetEncoding("gb2312").GetString(export.Content.ReadAsByteArrayAsync().Result);
                Assert.StartsWith("编码\t客户姓名\t主呼电话", text);
                Assert.Contains(code + "\t" + name + "\t" + mobile + "\t4008", text);
                Assert.Contains("\t投诉\t", text);

                // an unknown caller rings next: its call note takes its number; the screen reloaded by name takes the member again
                var stranger = NewMobile();
                // An unknown number's note form shows that number and 匿名.
                site.Get("/CallCenter/CallsScreen?loginMobile1=4008&loginMobile=" + stranger);
                Assert.Contains("来电 " + stranger + "　客户 匿名", site.Get("/CallCenter/ModifyPhoneSummary"));
                site.Get("/CallCenter/CallsScreenQuery?loginMobile1=4008&Name=" + Site.Q(name) + "&loginMobile=&Tel=");
                Assert.Contains("name=\"CrmPhoneSummany.CustomerNum\" value=\"" + memberId + "\"", site.Get("/CallCenter/ModifyPhoneSummary"));
            }
        }

        [Fact]
        public void IncomingCallFromADistributorOpensItsScreenWithOrdersAndCallNotes()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("远航");
                var phone = "0571" + NewMobile().Substring(3); // a landline with its area code
                // The distributor is added through the same multipart form as
                // BookingTests.Customer, with this landline as its phone so that the screen-pop
                // can find it.
                var form = new MultipartFormDataContent();
                foreach (var field in Site.Form("OrganModel.ParentId", "00000000-0000-0000-0000-000000000000", "Distributor.Name", name, "Distributor.Nature", "2",
                    "Distributor.PayType", "2", "Distributor.Phone", phone, "Distributor.CreateBy", "00000000-0000-0000-0003-0000000000b1"))
                    form.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
                Assert.Contains("添加客户成功。", site.Post("/Distributors/AddDistributors", form));
                // Found by its unique name.
                var code = Site.Sql("select DistributorsCode from CrmDistributors where Name = '" + name + "'");
                // an earlier call, in which the distributor booked twice
                site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + phone);
                // The product has a B2B price only. The two customer orders are accepted because
                // the screen-pop above made the distributor the caller.
                var product = BookingTests.OnLineProduct(site, Site.Unique("日本5日游"), "2031-08-01", 0, 5000);
                var older = site.Post("/Booking/AddCustomerOrder", BookingTests.Order(product, "2031-08-01", 1, 0, "5000|2500|0|5000")).Trim('"');
                var newer = site.Post("/Booking/AddCustomerOrder", BookingTests.Order(product, "2031-08-01", 1, 0, "5000|2500|0|5000")).Trim('"');

                // The distributor screen shows its code, its sales manager, the order status 待审核
                // and the newer order.
                var screen = site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=" + phone);
                Assert.Contains("<td>" + code + "</td>", screen);
                Assert.Contains("<td>同业销售经理</td>", screen);
                Assert.Contains("<td>待审核</td>", screen);
                Assert.Contains("<td>" + newer + "</td>", screen);
                var request = Site.Unique("团队询价");
                // The distributor's call also prefills the call-note form, with the distributor
                // code as the customer.
                Assert.Contains("name=\"CrmPhoneSummany.CustomerNum\" value=\"" + code + "\"", site.Get("/CallCenter/ModifyPhoneSummary"));
                var note = AddNote(site, code, name, request);
                // Type 1 marks a distributor note. LordsCall is the landline, and CalledNumber
                // 4009 comes from HotNumber.
                Assert.Equal("1\t" + phone + "\t4009", Site.Sql("select Type, LordsCall, CalledNumber from CrmPhoneSummany where SummanyCode = '" + note + "'"));
                Assert.Contains("<td>" + note + "</td>", site.Ajax("/CallCenterDis/PhoneSumPage?DistributorsCode=" + code + "&pageIndex=1&pageSize=5&phonePageId=1"));
                Assert.Contains(">" + request + "</textarea>", site.Get("/CallCenterDis/GetPhoneSummanyBySummanyCode?PhoneSummany.SummanyCode=" + note));
                Assert.Equal("success", site.Post("/CallCenterDis/ModifyPhoneSummany", Site.Form("PhoneSummany.SummanyCode", note, "PhoneSummany.Request", request + "30人")));
                Assert.Equal(request + "30人", Site.Sql("select Request from CrmPhoneSummany where SummanyCode = '" + note + "'"));

                // With page size 1, the first page holds only the newer order and page 2 the older
                // one, out of 2.
                var query = site.Get("/CallCenterDis/Query?DistributorsCode=" + code + "&MobilePhone=&TelPhone=&OrganName=&employeeID=&pageIndex=1&pageSize=1");
                Assert.Contains("<td>" + newer + "</td>", query);
                Assert.DoesNotContain(older, query);
                var page2 = site.Ajax("/CallCenterDis/QueryPage?DistributorsCode=" + code + "&MobilePhone=&TelPhone=&OrganName=&pageIndex=2&pageSize=1");
                Assert.Contains("<td>" + older + "</td>", page2);
                Assert.Contains("共 2 条", page2);
                // A number that matches no distributor shows 没有找到来电客户.
                Assert.Contains("没有找到来电客户", site.Get("/CallCenterDis/InitPage?HotNumber=4009&InNumber=02100000000"));
                // QueryOrgan and QueryEmployee match organ and employee names already in the
                // database.
                Assert.Contains("\"OrganName\":\"度假同业客户\"", site.Post("/CallCenterDis/QueryOrgan", Site.Form("key", "度假同业")));
                Assert.Contains("\"Code\":\"E3001\"", site.Post("/CallCenterDis/QueryEmployee", Site.Form("key", "同业销售经理")));
            }
        }

        [Fact]
        public void LeavingReportsAreReportedQueriedAndExported()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("<option value=\"3\">培训</option>", site.Get("/CallCenter/Leaving"));
                // Subject 3 is the 培训 option. The report is read back as the newest LeavingCode.
                Assert.Equal("LeavingSucced", site.Post("/CallCenter/LeavingReport", Site.Form("report", "3")));
                var code = Site.Sql("select LeavingCode from CcLeavingReport order by LeavingCode desc limit 1");
                Assert.Equal("E0001\t系统管理员\t3", Site.Sql("select StaffNo, StaffName, LeavingSubject from CcLeavingReport where LeavingCode = '" + code + "'"));
                // ModifyLeaving lists the report just made.
                Assert.Contains("<td>" + code + "</td>", site.Get("/CallCenter/ModifyLeaving"));

                // The report is dated today, so the query range runs from today to today.
                var today = DateTime.Now.ToString("yyyy-MM-dd");
                var found = site.Get("/CallCenter/LeavingQuery?LeavingReportModel.LeavingSubject=3&LeavingReportModel.LeavingDateBeginTime=" + today + "&LeavingReportModel.LeavingDateEndTime=" + today);
                Assert.Contains("<td>" + code + "</td><td>E0001</td><td>系统管理员</td><td>培训</td>", found);
                Assert.DoesNotContain("<td>" + code + "</td>", site.Get("/CallCenter/LeavingQuery?LeavingReportModel.LeavingSubject=1"));
                // A start after the end is answered with an error text only.
                Assert.Equal("开始时间不能大于结束时间！", site.Get("/CallCenter/LeavingQuery?LeavingReportModel.LeavingDateBeginTime=2026-12-02&LeavingReportModel.LeavingDateEndTime=2026-12-01"));

                // The export is an XML spreadsheet. The report code and subject fill String cells,
                // and no ${Table} placeholder is left.
                var excel = site.Get("/CallCenter/CreateLeaveExcel?StaffNo=E0001&StaffName=&LeavingDateBegin=" + today + "&LeavingDateEnd=" + today + "&LeavingSubject=3");
                Assert.Contains("<Data ss:Type=\"String\">" + code + "</Data>", excel);
                Assert.Contains("<Data ss:Type=\"String\">培训</Data>", excel);
                Assert.DoesNotContain("${Table}", excel);
            }
        }

        [Fact]
        public void AgentsAreSetUpForEmployees()
        {
            using (var site = Site.SignedIn())
            {
                // Removes any agent already on E3002 so the create below runs every time.
                Site.Sql("delete from CCAgent where EmployeeCode = 'E3002'");
                var list = site.Get("/CallCenter/ModifyEmployee");
                Assert.Contains("<td>E3002</td><td>同业销售员</td>", list);
                // AgentId 0 creates an agent for the employee, and an existing id updates its
                // code; both answer 1.
                Assert.Equal("1", site.Post("/CallCenter/SaveEmployee", Site.Form("CcAgentModel.AgentId", "0", "CcAgentModel.EmployeeCode", "E3002", "CcAgentModel.AgentCode", "8802")));
                var id = Site.Sql("select AgentId from CCAgent where EmployeeCode = 'E3002'");
                Assert.Equal("1", site.Post("/CallCenter/SaveEmployee", Site.Form("CcAgentModel.AgentId", id, "CcAgentModel.EmployeeCode", "E3002", "CcAgentModel.AgentCode", "8803")));
                Assert.Equal("8803", Site.Sql("select AgentCode from CCAgent where EmployeeCode = 'E3002'"));
                // The employee search by name shows the agent's id and code and leaves out other
                // employees such as E3001.
                var found = site.Get("/CallCenter/EmployeeQuery?Employee.Name=" + Site.Q("同业销售员"));
                Assert.Contains("name=\"CcAgentModel.AgentId\" value=\"" + id + "\"", found);
                Assert.Contains("value=\"8803\"", found);
                Assert.DoesNotContain("<td>E3001</td>", found);
            }
        }
    }
}
