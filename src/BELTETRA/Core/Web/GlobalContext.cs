/*
 * Exposes the logged-in employee, roles and functions kept under fixed keys in the current
 * request's session. Current creates a fresh instance each time, so all state lives in the session
 * and needs a request that has session state.
 */
using System.Collections.Generic;
using System.Web;
using BELTETRA.Model.System;

namespace BELTETRA.Core.Web
{
    /// <summary>
    /// 当前登录员工的上下文（保存在会话中）
    /// </summary>
    public class GlobalContext
    {
        public static GlobalContext Current
        {
            get { return new GlobalContext(); }
        }

        private static HttpSessionStateBase Session
        {
            get { return new HttpSessionStateWrapper(HttpContext.Current.Session); }
        }

        public LoginModel UserInfo
        {
            get { return Session["userInfo"] as LoginModel; }
            set { Session["userInfo"] = value; }
        }

        public List<RoleModel> LoginUserRoles
        {
            // When the key is missing or holds another type, a new empty list is returned but not
            // stored. Items added to it are lost, so assign the property to save a list.
            get { return Session["userRoles"] as List<RoleModel> ?? new List<RoleModel>(); }
            set { Session["userRoles"] = value; }
        }

        public List<FunctionModel> LoginUserFunctions
        {
            get { return Session["userFunctions"] as List<FunctionModel> ?? new List<FunctionModel>(); }
            set { Session["userFunctions"] = value; }
        }
    }
}
