/*
 * Serves the admin dashboard. It looks up the account named by the adminEmail and adminPassword
 * settings and continues only when that account's id equals the signed-in identity name. It then
 * fills ViewBag with navigation links, a sign-in flag and every stored contact message.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;
using MvcApplication1.Models;

namespace MvcApplication1.Controllers
{
    public class adminController : Controller
    {
        public ActionResult dashboard()
        {
            var acc = new accountImplementation();
            string adminEmail = ConfigurationManager.AppSettings["adminEmail"], adminPassword = ConfigurationManager.AppSettings["adminPassword"];
            // The || short-circuits, so getId runs only after verify succeeds; First inside getId
            // throws when no user matches.
            if (!acc.verify(adminEmail, adminPassword) || acc.getId(adminEmail, adminPassword).ToString() != User.Identity.Name)
                return new HttpUnauthorizedResult();
            ViewBag.Title = "Dashboard Ad's Globe";
            ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "/account/signup";
            // flag stays true when the email cookie is empty or missing, because a missing cookie
            // makes the read throw into the catch; it is false only for a non-empty email.
            bool flag = true;
            try
            {
                string email = Request.Cookies["email"].Value;
                if (email == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception ex)
            {
            }
            ViewBag.flag = flag;
            ViewBag.data = new Database1Entities().Messages1.ToList();
            return View();
        }
    }
}
