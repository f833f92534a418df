/*
 * Serves the site's home, about and contact pages and stores messages posted from a form. Each
 * page action fills ViewBag with a title and navigation links, then reads the "email" cookie to
 * compute a flag for its view. The flag is true unless the request carries a non-empty email
 * cookie. saveMessage writes one row through the entity context and sends the browser back to
 * Index.
 */
using System;
using System.Web;
using System.Web.Mvc;
using MvcApplication1.Models;
using System.Web.Security;

namespace MvcApplication1.Controllers
{
    public class homeController : Controller
    {
        public ActionResult Index()
        {
            ViewBag.Title = "Ad's Globe a free classified Ad's Website buy and sell easily";
            // An empty string marks the link for the page being shown, and the other entries are
            // paths to sibling pages.
            ViewBag.Home = "";
            ViewBag.About = "home/about";
            ViewBag.Contact = "home/contact";
            ViewBag.SignIn = "account/signin";
            ViewBag.SignUp = "account/signup";
            bool flag = true;
            try
            {
                // A missing cookie makes this access throw, and the empty catch leaves flag at
                // true, so only a non-empty value sets it to false.
                string email = Request.Cookies["email"].Value;
                if (email == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }catch(Exception ex){
            }
            return View(flag);
        }

        [HttpPost]
        public ActionResult saveMessage(Messages msg)
        {
            // Fields are read straight from the request form, and seen starts false so the new
            // message counts as unread until changed elsewhere.
            Database1Entities entity = new Database1Entities();
            Messages message = new Messages();
            message.Name = Request["Name"];
            message.Email = Request["Email"];
            message.Subject = Request["Subject"];
            message.Msg = Request["Msg"];
            message.seen = false;
            entity.Messages1.Add(message);
            entity.SaveChanges();
            // Redirecting after SaveChanges means a browser refresh reloads Index instead of
            // resubmitting the form.
            return RedirectToAction("Index");
        }

        public ActionResult About()
        {
            ViewBag.Home = "/";
            ViewBag.About = "";
            ViewBag.Contact = "contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "/account/signup";
            ViewBag.Title = "About Ad's Globe";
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
            return View(flag);
        }

        public ActionResult Contact()
        {
            ViewBag.Home = "/";
            ViewBag.About="about";
            ViewBag.Contact="";
            ViewBag.SignIn="/account/signin";
            ViewBag.SignUp="/account/signup";
            ViewBag.Title = "Contact Ad's Globe";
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
            // Unlike Index and About, Contact hands flag to its view through ViewBag, not as the
            // model.
            ViewBag.flag = flag;
            return View();
        }
    }
}
