/*
 * Shows the home page and, on post, emails the submitted Mailing fields to one fixed address over
 * SMTP before redisplaying the page.
 */
using Portfolio.Models.ContactMe;
using System;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.Mvc;

namespace Portfolio.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Index(Mailing model)
        {

            using var SendTo = new MailMessage("site.owner@mail.example", "site.owner@mail.example");
            // Replies go to the visitor; an empty or malformed From throws here, before anything
            // is sent.
            SendTo.ReplyToList.Add(new MailAddress(model.From));
            SendTo.Subject = "*** JOB INQUIRY ***";
            SendTo.Body = model.Name + " " + model.From + " " + model.Contact + " " + model.Body;
            SendTo.IsBodyHtml = false;

            using SmtpClient smtp = new SmtpClient();
            smtp.Host = "smtp.gmail.com";

            // Milliseconds, so ten seconds.
            smtp.Timeout = 10000;
            smtp.Port = 587;
            smtp.EnableSsl = true;
            NetworkCredential NetworkCred = new NetworkCredential("site.owner@mail.example", "<SMTP_PASSWORD>");

            smtp.UseDefaultCredentials = true;
            // Set after the flag, because setting UseDefaultCredentials replaces Credentials.
            smtp.Credentials = NetworkCred;

            // Sends synchronously; a failure throws, so the message below is set only after
            // success.
            smtp.Send(SendTo);
            ViewBag.Message = "Mail has been sent successfuly!";

            return View();
        }
    }
}
