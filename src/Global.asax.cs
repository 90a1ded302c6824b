/*
 * Sets up the web application at start: it registers the routes and limits view lookup to the
 * WebForm engine, so only .aspx and .ascx views are found.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Vacation
{
    public class MvcApplication : HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handlers bypass MVC routing.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // A path such as /Order/Detail/5 maps to OrderController.Detail with id 5, and a bare
            // / goes to Home/Default. MVC searches the listed namespace first and falls back to
            // other namespaces when no controller matches there.
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Home", action = "Default", id = UrlParameter.Optional },
                new[] { "BELTETRA.Web.Vacation.Controllers" });
        }

        protected void Application_Start()
        {
            // The default engines are removed before the WebForm engine is added, so Razor views
            // are never searched.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new WebFormViewEngine());
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
