/*
 * Serves the MailTemplate index view with no model or server-side processing.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Portfolio.Controllers
{
    public class MailTemplateController : Controller
    {
        // GET: MailTemplate
        public ActionResult Index()
        {
            return View();
        }
    }
}
