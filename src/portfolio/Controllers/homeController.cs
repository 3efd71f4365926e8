/*
 * Serves the site's pages and stores contact-form submissions. A posted form is model-bound into
 * contactMe, which passes it to saveMessage. On success the thanks view is shown, otherwise the
 * index view, with ViewBag.CheckforMessage set to "done" or "notdone" for the view to read. One
 * context per controller backs the query and insert and is released in Dispose.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Net.Mail;
using portfolio.Models;

namespace portfolio.Controllers
{
    public class homeController : Controller
    {
        Database1Entities ob = new Database1Entities();

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult thanks()
        {
            return View();
        }


        public ActionResult contactMe(contact u)
        {
            if (saveMessage(u))
            {
                ViewBag.CheckforMessage = "done";
                return View("thanks");
            }
            else
            {
                ViewBag.CheckforMessage = "notdone";
                return View("index");
            }
        }


        public bool saveMessage(contact u)
        {

            // A submission is refused when any stored contact already has the same name, so a
            // second message under one name returns false.
            var check = from x in ob.contacts
                        where x.name.Equals(u.name)
                        select x;
            if (check.Count() <= 0)
            {
                // Only null is rejected here; an empty string passes.
                if (u.email != null && u.name != null && u.message != null && u.subject != null)
                {
                    ob.contacts.Add(u);
                    ob.SaveChanges();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Releases the shared context along with the controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ob.Dispose();
            base.Dispose(disposing);
        }
    }
}
