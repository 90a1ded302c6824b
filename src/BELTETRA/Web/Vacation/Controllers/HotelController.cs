/*
 * Serves the hotel index page by rendering its default view with no model.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace BELTETRA.Web.Vacation.Controllers
{
    public class HotelController : Controller
    {
        // GET: /Hotel/

        public ActionResult Index()
        {
            return View();
        }

    }
}
