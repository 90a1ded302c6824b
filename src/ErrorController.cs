/*
 * Renders the views for an access-authority error and a general error page; both actions just
 * return their default views.
 */
using System.Web;
using System.Web.Mvc;

namespace Vacation.Controllers
{
    /// <summary>
    /// 错误信息处理控制器
    /// </summary>
    public class ErrorController : Controller
    {
        /// <summary>
        /// 访问授权错误
        /// </summary>
        /// <returns></returns>
        public ActionResult NoAuthorityAccess()
        {
            return View();
        }
        public ActionResult Error()
        {
            return View();
        }
    }
}
