/*
 * Serves two plain views, a general error page and a page-not-found page.
 */
using System.Web.Mvc;

namespace Store.Web.Controllers
{
    public class ErrorController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }


        public ActionResult PageNotFound()
        {
            return View();
        }
    }
}
