/*
 * Lets one action or controller require a signed-in user without deriving from BaseController,
 * using the same GlobalContext check and login redirect.
 */
using System;
using System.Web.Mvc;
using BELTETRA.Core.Web;

namespace BELTETRA.Web.MVC
{
    /// <summary>
    /// 动作需要登录：未登录时转到登录页
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class LoginAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Setting Result stops the action. When a user is present nothing changes and the
            // action runs.
            if (GlobalContext.Current.UserInfo == null)
                filterContext.Result = new RedirectResult("~/User/Login");
        }
    }
}
