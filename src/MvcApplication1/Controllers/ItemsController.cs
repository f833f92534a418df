/*
 * Serves classified-ad listings, by category or by search text and city. Each category action
 * reads the TimeLines table for one category value and redirects to loadedItems, passing that
 * value as "category" in the query string. loadedItems asks the injected itemImplementation for
 * that category's list and renders it. searchResult takes posted search fields and redirects to
 * loadedItems1, which queries itemImplementation with them. Both rendering actions set the same
 * title and navigation links, plus a flag taken from the "email" cookie.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcApplication1.Models;

namespace MvcApplication1.Controllers
{
    public class ItemsController : Controller
    {
        /// <summary>
        /// The only source of the lists that loadedItems and loadedItems1 render; it is set once in
        /// the constructor.
        /// </summary>
        private itemImplementation itemImp; 
        public ItemsController(itemImplementation implementation)
        {
            itemImp = implementation;
        }

        // GET: /Items/loadedItems

        public ActionResult loadedItems()
        {
            

            ViewBag.Title = "Ad's Globe a free classified Ad's Website buy and sell easily";
            ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "/account/signup";
            


            // Stays true unless an "email" cookie exists with a non-empty value. A request with no
            // such cookie throws when reading Value, the empty catch swallows it, and flag keeps
            // true; an "email" cookie with any non-empty value makes it false.
            bool flag = true;
            try
            {
                string cookie = Request.Cookies["email"].Value;
                if (cookie == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception e) { }

            // Null when the query string has no "category", and that null is passed on to itemImp
            // unchanged.
            string cat = Request.QueryString["category"];

            List<TimeLine> items = itemImp.loadedItems(cat);
            // Only a null list skips the view; an empty list still renders it with no items.
            if (items != null)
            {

                ViewBag.data = items;

                ViewBag.flag = flag;

                return View();
            }

            ViewBag.flag = flag;

            // Uses "/" as the action name, so the target depends on routing.
            return RedirectToAction("/");
        }


        public ActionResult vehicle()
        {
            Database1Entities Mydb = new Database1Entities();
            // The literal here must equal the category value in the redirect below, since
            // loadedItems does its own lookup by that value.
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "vehicles").ToList();

            if (s != null)
            {


                ViewBag.data = s;
            }
            else
            {


                return RedirectToAction("/");
            }
            return RedirectToAction("loadedItems", new { category = "vehicles" });
        }

        public ActionResult mobile()
        {
            Database1Entities Mydb = new Database1Entities();
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "mobile").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "mobile" });
        }

        public ActionResult furniture()
        {
            Database1Entities Mydb = new Database1Entities();
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "furniture").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "furniture" });
        }

        public ActionResult bicycles()
        {
            Database1Entities Mydb = new Database1Entities();
            // The stored category is singular ("bicycle") though the action is named bicycles; the
            // redirect must use the same stored spelling.
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "bicycle").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "bicycle" });
        }

        public ActionResult bikes()
        {
            Database1Entities Mydb = new Database1Entities();
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "bikes").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "bikes" });
        }

        public ActionResult books()
        {
            Database1Entities Mydb = new Database1Entities();
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "books").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "books" });
        }

        public ActionResult fashion()
        {
            Database1Entities Mydb = new Database1Entities();
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "fashion").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "fashion" });
        }

        public ActionResult animals()
        {
            Database1Entities Mydb = new Database1Entities();
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "animals").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "animals" });
        }

        public ActionResult computers()
        {
            Database1Entities Mydb = new Database1Entities();
            // Filters on "computer", not the action name computers.
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "computer").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "computer" });
        }

        public ActionResult others()
        {
            Database1Entities Mydb = new Database1Entities();
            // Matching is on the exact string "Other", with a capital O.
            List<TimeLine> s = Mydb.TimeLines.Where(x => x.Category == "Other").ToList();
            ViewBag.data = s;

            return RedirectToAction("loadedItems", new { category = "Other" });
        }


        /// <summary>
        /// Accepts only POST. The form fields become route values on the redirect, so loadedItems1
        /// receives them in the query string of a GET.
        /// </summary>
        [HttpPostAttribute]
        public ActionResult searchResult() {

            return RedirectToAction("loadedItems1", new { searchbar = Request["searchbar"], cityBtn = Request["cityBtn"] });
        }

        public ActionResult loadedItems1()
        {
            ViewBag.Title = "Ad's Globe a free classified Ad's Website buy and sell easily";
            ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "/account/signup";
            

            bool flag = true;
            try
            {
                string cookie = Request.Cookies["email"].Value;
                if (cookie == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception e) { }

            ViewBag.flag = flag;

            // Request[] searches the query string, form, cookies and server variables, so these
            // values come from the query string built by searchResult.
            string city = Request["cityBtn"];
            string searchbar = Request["searchbar"];
            

            // Unlike loadedItems, the result goes straight to the view with no null check and no
            // redirect.
            ViewBag.data = itemImp.loadedItems1(searchbar, city);

            return View();
        }



    }
}
