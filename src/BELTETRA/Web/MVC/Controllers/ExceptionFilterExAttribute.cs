/*
 * Logs any exception an action leaves unhandled, tagged with controller/action (for example
 * Order/Detail) at Error level.
 */
using System;
using System.Web.Mvc;
using BELTETRA.Core.Tools;

namespace BELTETRA.Web.MVC.Controllers
{
    /// <summary>
    /// 记录动作中未处理的异常
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class ExceptionFilterExAttribute : FilterAttribute, IExceptionFilter
    {
        public void OnException(ExceptionContext filterContext)
        {
            // ExceptionHandled is never set and Result is left alone, so after logging the
            // exception still goes on to MVC's later error handling.
            filterContext.Exception.WriteLog(filterContext.RouteData.Values["controller"] + "/" + filterContext.RouteData.Values["action"], LogMessageType.Error);
        }
    }
}
