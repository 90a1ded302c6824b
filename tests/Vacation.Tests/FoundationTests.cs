/*
 * Drives the sign-in, sign-out, password change, agent board and IP sub-number screens end to end
 * through a Site, which posts forms and reads back HTML or short text answers. Each test opens its
 * own Site in a using block so it is disposed when the test ends. Most tests start from
 * Site.SignedIn, while the first signs in by hand. The assertions match fragments of rendered
 * markup or answers such as "Y" and "N", so they depend on the exact text the views produce. Tests
 * that change shared data either use unique values or restore the data afterwards.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void SignInRejectsWrongNameAndPasswordAndOpensTheMenu()
        {
            // A new Site has no session, so the login form is tested directly. An unknown name
            // gives the name error, while a known name with a wrong password gives the password
            // error.
            using (var site = new Site())
            {
                Assert.Contains("用户名错误!", site.Post("/User/Login", Site.Form("Logincode", "nobody", "Password", "x")));
                Assert.Contains("密码错误!", site.Post("/User/Login", Site.Form("Logincode", Site.AdminLogin, "Password", "wrong")));
                // A correct login answers with the home page itself. Its menu must carry the IP
                // sub-number list link and the administrator role text.
                var home = site.Post("/User/Login", Site.Form("Logincode", Site.AdminLogin, "Password", Site.AdminPassword));
                Assert.Contains("id=\"menu\"", home);
                Assert.Contains("/CCIPSubNumber/GetPageList", home);
                Assert.Contains("系统管理员", home);
            }
        }

        [Fact]
        public void SignedOutRequestsGoToTheLoginPage()
        {
            using (var site = Site.SignedIn())
            {
                // Proves the session is live before signing out, so the later login forms come
                // from the sign-out and not from a session that never existed.
                Assert.Contains("id=\"menu\"", site.Get("/Home/Default"));
                Assert.Contains("name=\"Logincode\"", site.Get("/User/LoginOut"));
                Assert.Contains("name=\"Logincode\"", site.Get("/Home/Default"));
                // Protected pages other than home also fall back to the login form.
                Assert.Contains("name=\"Logincode\"", site.Get("/CCIPSubNumber/GetPageList"));
            }
        }

        [Fact]
        public void PasswordChangeChecksTheOldPasswordAndTakesEffect()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Equal("N", site.Post("/User/ValidOldPassword", Site.Form("oldPassword", "wrong")));
                // The padded password is accepted, so the old password is compared without its
                // surrounding spaces.
                Assert.Equal("Y", site.Post("/User/ValidOldPassword", Site.Form("oldPassword", " " + Site.AdminPassword + " ")));
                // The anti-forgery token is scraped from the change form, and every later
                // SaveLoginPassword post needs it.
                var token = Regex.Match(site.Get("/User/ModifyPassword"), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;
                // A GET without the token must not change the password.
                Assert.NotEqual("Y", site.Get("/User/SaveLoginPassword?oldPassword=" + Site.AdminPassword + "&password=changed456"));
                // A valid token does not help when the old password is wrong.
                Assert.Equal("N", site.Post("/User/SaveLoginPassword", Site.Form("__RequestVerificationToken", token, "oldPassword", "wrong", "password", "changed456")));
                Assert.Equal("Y", site.Post("/User/SaveLoginPassword", Site.Form("__RequestVerificationToken", token, "oldPassword", Site.AdminPassword, "password", "changed456")));
                // The finally block restores Site.AdminPassword even if an assertion fails,
                // because every other test signs in with that password.
                try
                {
                    Assert.Equal("Y", site.Post("/User/ValidOldPassword", Site.Form("oldPassword", "changed456")));
                    Assert.Contains("密码修改成功", site.Get("/User/ModifyPasswordResult?data=Y"));
                    // A second Site has its own session, so it proves that the stored password
                    // changed and not only the current session.
                    using (var other = new Site())
                    {
                        Assert.Contains("密码错误!", other.Post("/User/Login", Site.Form("Logincode", Site.AdminLogin, "Password", Site.AdminPassword)));
                        Assert.Contains("id=\"menu\"", other.Post("/User/Login", Site.Form("Logincode", Site.AdminLogin, "Password", "changed456")));
                    }
                }
                finally
                {
                    site.Post("/User/SaveLoginPassword", Site.Form("__RequestVerificationToken", token, "oldPassword", "changed456", "password", Site.AdminPassword));
                }
                // Checked after the restore; data=N renders the failure text.
                Assert.Contains("密码修改失败", site.Get("/User/ModifyPasswordResult?data=N"));
            }
        }

        [Fact]
        public void AgentBoardFollowsTheCallCentreClient()
        {
            using (var site = Site.SignedIn())
            {
                // A unique code lets the board assertions match this agent only.
                var code = Site.Unique("A");
                // Each post reports the agent's state, and the board then shows the latest state
                // reported for the code.
                site.Post("/Home/AmanyOcxInboundCall", Site.Form("CallCenterModel.GcCode", code, "CallCenterModel.GcName", "坐席甲", "CallCenterModel.GcState", "空闲"));
                Assert.Contains("<td>" + code + "</td><td>坐席甲</td><td>空闲</td>", site.Get("/Home/CallCenterAgentList"));
                site.Post("/Home/AmanyOcxInboundCall", Site.Form("CallCenterModel.GcCode", code, "CallCenterModel.GcName", "坐席甲", "CallCenterModel.GcState", "通话中"));
                // The Uc action, requested as Ajax, returns the board as a partial.
                Assert.Contains("<td>" + code + "</td><td>坐席甲</td><td>通话中</td>", site.Ajax("/Home/CallCenterAgentListUc"));
                site.Post("/Home/AmanyOcxInboundCall", Site.Form("CallCenterModel.GcCode", code, "CallCenterModel.GcName", "坐席甲", "CallCenterModel.GcState", "坐席退出"));
                // After the 坐席退出 state, the home page no longer shows the agent's code.
                Assert.DoesNotContain(code, site.Get("/Home/Default"));
            }
        }

        [Fact]
        public void IpSubNumbersAreAddedListedPagedEditedAndDeleted()
        {
            using (var site = Site.SignedIn())
            {
                // The unique prefix makes the SubNumber filter return only the rows made here.
                var prefix = Site.Unique("S");
                // ToString("00") pads to two digits, so the numbers run from prefix00 to prefix10.
                for (int i = 0; i < 11; i++)
                    Assert.Equal("添加成功。", site.Post("/CCIPSubNumber/Insert", Site.Form("CCIPSubNumberModel.IPAddress", "127.0.0." + i, "CCIPSubNumberModel.SubNumber", prefix + i.ToString("00"))));
                var first = site.Get("/CCIPSubNumber/GetPageList?CCIPSubNumberModel.SubNumber=" + prefix);
                // Eleven rows at ten per page give two pages: page 1 holds 10 rows and page 2
                // holds only prefix10.
                Assert.Contains("共 11 条，第 1/2 页", first);
                Assert.Equal(10, Regex.Matches(first, "<td>" + prefix).Count);
                // An Ajax request for page 2 returns the list without the layout.
                var second = site.Ajax("/CCIPSubNumber/GetPageList?PagedSetting.PagedIndex=2&CCIPSubNumberModel.SubNumber=" + prefix);
                Assert.DoesNotContain("<html>", second);
                Assert.Contains("<td>" + prefix + "10</td>", second);

                // The first edit link on page 1 belongs to prefix00, as the next assertion shows.
                var id = Regex.Match(first, "InitPageByCode\\?code=(\\d+)").Groups[1].Value;
                Assert.Contains("value=\"" + prefix + "00\"", site.Get("/CCIPSubNumber/InitPageByCode?code=" + id));
                Assert.Equal("保存成功。", site.Post("/CCIPSubNumber/Update", Site.Form("CCIPSubNumberModel.IPSubNumber_Id", id, "CCIPSubNumberModel.IPAddress", "127.0.0.99", "CCIPSubNumberModel.SubNumber", prefix + "XX")));
                Assert.Contains("<td>127.0.0.99</td>", site.Get("/CCIPSubNumber/GetPageList?CCIPSubNumberModel.SubNumber=" + prefix + "XX"));
                Assert.Equal("删除成功。", site.Post("/CCIPSubNumber/Delete", Site.Form("CCIPSubNumberModel.IPSubNumber_Id", id)));
                // The renamed prefixXX row still matches the prefix filter, so deleting it takes
                // the count from 11 to 10.
                Assert.Contains("共 10 条", site.Get("/CCIPSubNumber/GetPageList?CCIPSubNumberModel.SubNumber=" + prefix));
            }
        }
    }
}
