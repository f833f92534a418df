using System;
using System.Linq;
using System.Web.Mvc;
using MvcApplication1.Models;

namespace MvcApplication1.Controllers
{
    public class adminController : Controller
    {
        public ActionResult dashboard()
        {
            ViewBag.Title = "Dashboard Ad's Globe";
            ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "/account/signup";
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
