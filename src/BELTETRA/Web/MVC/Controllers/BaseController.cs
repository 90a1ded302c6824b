/*
 * Gives signed-in controllers a shared gate and an HttpContext wrapper. Before each action, if
 * GlobalContext has no user, the result becomes a redirect to ~/User/Login, and MVC returns that
 * redirect instead of running the action. The HttpContext property hides Controller.HttpContext
 * behind a RequestContextWrapper around System.Web.HttpContext.Current.
 */
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Web;

namespace BELTETRA.Web.MVC.Controllers
{
    /// <summary>
    /// 需要登录的控制器基类：未登录的请求转到登录页
    /// </summary>
    public class BaseController : Controller
    {
        /// <summary>
        /// 当前请求；子类可写 HttpContext.Current 取得 System.Web.HttpContext
        /// </summary>
        public new RequestContextWrapper HttpContext
        {
            // Builds a new wrapper on every read and returns null outside a request. It reads the
            // static current context, not the controller's own ControllerContext.
            get { return System.Web.HttpContext.Current == null ? null : new RequestContextWrapper(System.Web.HttpContext.Current); }
        }

        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Setting Result here makes MVC skip the action. base.OnActionExecuting still runs
            // either way.
            if (GlobalContext.Current.UserInfo == null)
                filterContext.Result = new RedirectResult("~/User/Login");
            base.OnActionExecuting(filterContext);
        }
    }

    public class RequestContextWrapper : HttpContextWrapper
    {
        public RequestContextWrapper(System.Web.HttpContext context) : base(context)
        {
            // Keeps the unwrapped context for members that HttpContextWrapper does not expose; the
            // private setter fixes it at construction.
            Current = context;
        }

        public System.Web.HttpContext Current { get; private set; }
    }
}
