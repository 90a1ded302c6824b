/*
 * Handles sign-in, sign-out and password change. A posted login is checked by
 * BELTETRAProxy.LoginValidate. On a zero result the user, client IP, call-center agent data, roles
 * and permissions are stored before redirecting home. Other results become model errors. A
 * password change is checked against the decrypted password cached on
 * GlobalContext.Current.UserInfo, saved through the proxy, and the cache is then refreshed. GetVer
 * must run before each Login view so the view can show the assembly version.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.BIZ.Proxy;
using BELTETRA.Core.Web;
using System.Reflection;
using System.Security.Cryptography;

using BELTETRA.Core.Tools;
using BELTETRA.Model.System;

namespace BELTETRA.Web.Vacation.Controllers
{
    public class UserController : Controller
    {

        public ActionResult Login()
        {
            GetVer();
            return View();
        }

        public void GetVer()
        {
            // The version goes into ViewData rather than the model, so every action whose view
            // shows it has to call this first.
            ViewData["Ver"] = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        [HttpPost]
        public ActionResult Login(LoginModel model, string Logincode, string Password, string Validate)
        {
            GetVer();
            if (!ModelState.IsValid)
                return View();
            else
            {
                if (ModelState.IsValid)
                {
                    var userProxy = new BELTETRAProxy();
                    // The model is passed by ref, so afterwards it holds what the proxy filled in,
                    // including the EmployeeId read below. A result of 0 means success, and 1 or 2
                    // mark a bad user name or password.
                    var result = userProxy.LoginValidate(ref model);
                    if (result == 0)
                    {
                        // Set before the model is put into GlobalContext, so the cached user
                        // carries this request's address.
                        model.LastlyIP = GetClientIp();
                        GlobalContext.Current.UserInfo = model;

                        CallCenterManagerService service = new CallCenterManagerService();
                        // The employee record is fetched only for its Code, which is the key for
                        // the agent data kept in session.
                        Session["AgentData"] = service.GetAgentInfo(userProxy.GetEmployeeByeEmployeeId(model.EmployeeId).Code);
                        //二级菜单、角色信息、
                        GlobalContext.Current.LoginUserRoles = userProxy.GetEmployeeRoles(model.EmployeeId);
                        GlobalContext.Current.LoginUserFunctions = userProxy.GetPremissionByUser(model.EmployeeId);
                        return RedirectToAction("Default", "Home");
                    }
                    else
                    {
                        // Any result other than 0, 1 or 2 returns the view with no model error
                        // added.
                        if (result == 1)
                        {
                            ModelState.AddModelError("UserName", "用户名错误!");
                        }
                        else if (result == 2)
                        {
                            ModelState.AddModelError("Password", "密码错误!");
                        }
                        return View();
                    }
                }
                else
                    return View();
            }
        }


        public static string GetClientIp()
        {
            string userHostAddress = string.Empty;

            // When HTTP_VIA is present, the X-Forwarded-For value is taken. If that is absent or
            // empty, REMOTE_ADDR is used, so the result is empty only when both are.
            if (!string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.ServerVariables["HTTP_VIA"]))
                userHostAddress = System.Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"]);

            if (string.IsNullOrEmpty(userHostAddress))
                userHostAddress = System.Convert.ToString(System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]);

            return userHostAddress;
        }

        public ActionResult LoginOut()
        {
            Session.Remove("userInfo");
            Session.Remove("userFunctions");
            Session.Remove("userRoles");
            return RedirectToAction("Login", "User");
        }

        /// <summary>
        /// Records ErrorMessage under Key on the given controller's ModelState and returns true
        /// when str is null or empty; otherwise it returns false and leaves ModelState untouched.
        /// </summary>
        public static bool IsNull(string str, string Key, string ErrorMessage, Controller controller)
        {
            if (String.IsNullOrEmpty(str))
            {
                controller.ModelState.AddModelError(Key, ErrorMessage);
                return true;
            }
            else
                return false;
        }

        public ActionResult ModifyPassword()
        {
            return View();
        }

        /// <summary>
        /// 保存系统登录名密码
        /// </summary>
        /// <param name="oldPassword"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public string SaveLoginPassword(string oldPassword, string password)
        {
            // The client receives plain-text "Y" or "N"; nothing is saved when the old password
            // does not match.
            if (ValidOldPassword(oldPassword) != "Y") return "N";
            var userProxy = new BELTETRAProxy();

            userProxy.ModifyLoginPassword(password, GlobalContext.Current.UserInfo.LoginId);
            // Refreshing the cached copy keeps ValidOldPassword in step, so a second change in the
            // same session is checked against the new password.
            GlobalContext.Current.UserInfo.Password = Security.ToEncrypt(password);
            return "Y";
        }

        /// <summary>
        /// 验证登录名输入的原密码
        /// </summary>
        /// <returns></returns>
        public string ValidOldPassword(string oldPassword)
        {
            // The cached value is decrypted and compared, case-sensitively, with the input after
            // ToTrim.
            if (Security.ToDecrypt(GlobalContext.Current.UserInfo.Password).Equals(oldPassword.ToTrim()))
                return "Y";
            else
                return "N";
        }

        /// <summary>
        /// 修改密码结果
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ActionResult ModifyPasswordResult(string data)
        {
            // ResultStr is set only when data, after trimming, is exactly "Y"; any other value
            // renders the view without it.
            if (!data.IsNullOrEmpty()&&data.Trim().Equals("Y"))
                ViewData["ResultStr"] = data;
            return View();
        }
    }
}
