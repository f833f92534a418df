/*
 * Serves the account pages of an ad site: sign-in, sign-up, a user's timeline of ads, and posting,
 * editing, deleting and showing ad images. Most data work goes through the injected
 * accountImplementation; searchCategory and checkName query Database1Entities directly. Login
 * state lives in two places that verify sets together: an "email" cookie, and the
 * forms-authentication cookie whose name is the numeric user id. timeline, saveTimeLineData and
 * the ownership checks parse User.Identity.Name back into that id. Most page actions also pass the
 * view a flag that is true when the email cookie is missing or empty.
 */
using MvcApplication1.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Web.Security;
using System.Configuration;

namespace MvcApplication1.Controllers
{
    public class accountController : Controller
    {
        
        /// <summary>
        /// Assigned only in the constructor, so the controller has no parameterless constructor and
        /// MVC needs a dependency resolver that can supply an accountImplementation.
        /// </summary>
        accountImplementation acc;
        public accountController(accountImplementation implementation) {
        
         acc = implementation;
        }
         

       public ActionResult search(){
          ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "signup";
            ViewBag.SubmitAd = "/account/signin";
            ViewBag.Title = "Search Ad's Globe";
            bool flag = true;
            try
            {
                string statut = Request.Cookies["email"].Value;
                if (statut == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch(Exception){

            }
           // Unlike the other actions, search hands the flag to the view as its model rather than
           // through ViewBag.
           return View(flag);
       }
        /// <summary>
        /// Only cat is used, and it is compared with City rather than Category. For example, cat
        /// "Paris" returns every TimeLine row whose City is "Paris" as JSON. GET is allowed so a
        /// client script can fetch it by URL.
        /// </summary>
        public JsonResult searchCategory(string cat, string se) {
            var db = new Database1Entities();
                var result =  db.TimeLines.Where(x => x.City == cat).ToList();
            
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        public ActionResult signin()
        {
            ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "/account/signin";
            ViewBag.SignUp = "signup";
            ViewBag.SubmitAd = "/account/signin";
            ViewBag.Title = "Sign In Ad's Globe";
            
            bool flag = true;
            try
            {
                string statut = Request.Cookies["email"].Value;
                if (statut == "")
                {
                    flag= true;
                }
                else
                {
                    flag= false;
                }
            }
            catch (Exception)
            {

            }
               String userId=null;
               String mail=null;
               try
            {
                  userId = Request.IsAuthenticated ? User.Identity.Name : null;
                   mail = Request.Cookies["email"].Value;
                   if (userId != null && mail!=null)
                   {
                       
                       ViewBag.mail = mail;

                       ViewBag.id = userId;

                       ViewBag.flag = flag;
                       // The ViewBag values set just above are not carried across this redirect.
                       // timeline sets its own.
                       return RedirectToAction("timeline");
                   }
                else
                   {

                       ViewBag.flag = flag;
                       
                       return View();
                    
                   }
            }catch(Exception){
                ViewBag.flag = flag;
                return View();
            }

        }
        /// <summary>
        /// These navigation links are relative, unlike the absolute paths the other actions use.
        /// </summary>
        public ActionResult signup()
        {
            ViewBag.Home = "/";
            ViewBag.About = "/home/about";
            ViewBag.Contact = "/home/contact";
            ViewBag.SignIn = "signin";
            ViewBag.SignUp = "";
            ViewBag.SubmitAd = "postAd"; 
            ViewBag.Title = "Sign Up Ad's Globe";
            bool flag = true;
            try
            {
                string statut = Request.Cookies["email"].Value;
                if (statut == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception)
            {

            }
                ViewBag.flag = flag;
            return View();
        }
        public JsonResult checkName(string name) {
            var db = new Database1Entities();
            try {

              // First throws InvalidOperationException when no user has exactly this name, so the
              // catch below produces the "" reply. A match returns the stored name.
              var user =   db.Users.First(x=>x.Name == name);
              if (user != null)
              {
                  return Json(user.Name,JsonRequestBehavior.AllowGet);
              }
              else {
                  return Json("", JsonRequestBehavior.AllowGet);

              }
            
            }catch(Exception){
                return Json("", JsonRequestBehavior.AllowGet);
                
            }
        }

        [Authorize]
        public ActionResult timeline()
        {
            
            ViewBag.Title = "Timeline Ad's Globe";
            // Throws FormatException unless the auth name is an integer. verify always stores the
            // id from acc.getId there.
            int id = int.Parse(User.Identity.Name); 
            // There is no null check here, so an authenticated request without the email cookie
            // throws before the view is built.
            string mail = Request.Cookies["email"].Value;
            ViewBag.mail = mail;
            List<TimeLine> data = acc.timeline(mail, id);
            ViewBag.data = data;
             bool flag = true;
            try
            {
                string statut = Request.Cookies["email"].Value;
                if (statut == "")
                {
                    flag= true;
                }
                else
                {
                    flag= false;
                }
            }
            catch (Exception)
            {

            }
            ViewBag.flag = flag;
            return View();
        }
        public ActionResult postAd(){
            String userId = Request.IsAuthenticated ? User.Identity.Name : null; 
            // The ?. operator makes mail null when the cookie is absent instead of throwing, so
            // the check below can redirect to sign-in.
            String mail= Request.Cookies["email"]?.Value;
               bool flag = true;
            try
            {
                string statut = Request.Cookies["email"].Value;
                if (statut == "")
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception)
            {

            }
              
            if (userId != null && mail!=null)
            {
                ViewBag.mail = mail;
                ViewBag.id = userId;
                ViewBag.flag = flag;
                return View();

            }
            ViewBag.flag = flag;
            return RedirectToAction("signin");
        }
        [HttpPost]
        public ActionResult insert(User user) {

            // Registration only stores the user. No cookie is set, so the new user still has to
            // sign in through verify.
            acc.insert(user);
            return RedirectToAction("signin");
        }
        [HttpPost]
        public ActionResult verify(User user) {
            String email = user.Email;
            String password = user.Password;
            // email and password have already been read from user above, so a null user would
            // throw before this check is reached.
            if (user != null)
            {
                try
                {
                    Boolean result = acc.verify(email, password);
                    if (result)
                    {
                        // Credentials matching the adminEmail and adminPassword app settings go to
                        // the admin dashboard. Any other verified user goes to their timeline.
                        // Both branches set the same cookies.
                        if (email == ConfigurationManager.AppSettings["adminEmail"] && password == ConfigurationManager.AppSettings["adminPassword"]){
                            Response.Cookies["email"].Value = email;
                            // The auth cookie is non-persistent (false), so it ends with the
                            // browser session. Its name is the user id, which later actions parse
                            // as an int.
                            FormsAuthentication.SetAuthCookie(acc.getId(email, password).ToString(), false);
                            // Writing through the Response.Cookies indexer creates a "userID"
                            // cookie with a one-day expiry. The email cookie gets no expiry here.
                            Response.Cookies["userID"].Expires = DateTime.Now.AddDays(1);
                            return Redirect("/admin/dashboard");
                        }else{
                            Response.Cookies["email"].Value = email;
                            FormsAuthentication.SetAuthCookie(acc.getId(email, password).ToString(), false);
                            Response.Cookies["userID"].Expires = DateTime.Now.AddDays(1);
                            return RedirectToAction("timeline");
                        }
                    }
                    else
                    {
                        return RedirectToAction("signin");
                    }

                }
                catch (Exception)
                {

                    return RedirectToAction("signin");
                }
            }
            else {
                return RedirectToAction("signin");
            }
          
        }

        [HttpPost, Authorize]
        public ActionResult saveTimeLineData() {
            var image = Request.Files["ImageData"];
            var uid = User.Identity.Name;
            // Form field names map to columns: company→Company, details→Description,
            // address→StreetAddress, price→Prices. The owner is the signed-in user's id.
            var postData = new TimeLine() {
            
            UserID= int.Parse(uid),
            Company= Request["company"],
            Description=Request["details"],
            Phone=Request["phone"],
            StreetAddress = Request["address"],
            City = Request["city"],
            Prices = Request["price"],
            Category = Request["category"],
            Photo = ConvertToBytes(image)
            
            };   
            
           acc.saveTimeLineData(postData);
            return RedirectToAction("timeline");
        }
        public byte[] ConvertToBytes(HttpPostedFileBase image)
        {
            // Reads exactly ContentLength bytes from the upload stream. The image must be
            // non-null, or the property access throws.
            BinaryReader reader = new BinaryReader(image.InputStream);
            return reader.ReadBytes(image.ContentLength);
        }

        public ActionResult RetrieveImage(int id)
        {

            byte[] cover = GetImageFromDataBase(id);
            if (cover != null)
            {
                // The bytes are always labelled image/jpg, whatever format was uploaded. When no
                // image is found, the action returns null.
                return File(cover, "image/jpg");
            }
            else
            {
                return null;
            }
        }
        public byte[] GetImageFromDataBase(int Id)
        {
         
           return  acc.GetImageFromDataBase(Id);
        }
        [HttpPost, Authorize]
        public ActionResult updatePost(int Id)
        {
            // acc.updatePost(Id) is used as a lookup of the TimeLine row by id. It fills the edit
            // form here and serves as the ownership check in saveUpdatedData and deletePost.
            var attribute = acc.updatePost(Id);

            ViewBag.Description = attribute.Description;
            ViewBag.Phone = attribute.Phone;
            ViewBag.Prices = attribute.Prices;
            ViewBag.Company = attribute.Company;
            ViewBag.StreetAddress = attribute.StreetAddress;
            ViewBag.Id = attribute.Id;
            bool flag = true;
            try
            {
                string statut = Request.Cookies["email"].Value;
                if (statut == "")
                {
                    flag= true;
                }
                else
                {
                    flag= false;
                }
            }
            catch (Exception)
            {

            }
            ViewBag.flag = flag;
            return View();
        }
        [HttpPost]
        public ActionResult saveUpdatedData(int Id)
        {
           try
            {
                // Builds a partial TimeLine holding only the fields the user filled in. For
                // example, a form with only phone set yields a post whose other properties stay
                // null, with no Photo. How acc.saveUpdatedData merges that into the stored row is
                // up to the implementation.
                var post = new TimeLine();
                // A request with no ImageData file makes this throw. The empty catch then skips
                // the update, and the action still redirects to the timeline.
                int dataImage = Request.Files["ImageData"].ContentLength;
                if (dataImage != 0)
                {
                    var image = Request.Files["ImageData"];      
                    post.Photo = ConvertToBytes(image);
                }
                if (Request["phone"] != "")
                    post.Phone = Request["phone"];
                if (Request["company"] != "")
                    post.Company = Request["company"];
                if (Request["details"] != "")
                    post.Description = Request["details"];
                if (Request["price"] != "")
                    post.Prices = Request["price"];
                if (Request["city"] != "")
                    post.City = Request["city"];
                if (Request["address"] != "")
                    post.StreetAddress = Request["address"];

                // The save happens only when the stored post's UserID, as a string, equals the
                // signed-in auth name. A non-owner gets the same redirect with nothing changed.
                if (acc.updatePost(Id).UserID.ToString() == User.Identity.Name)
                    acc.saveUpdatedData(Id, post);
            }
            catch (Exception)
            {

            }

            return RedirectToAction("timeline");

        }
        public ActionResult deletePost(int Id)
        {
            // The same owner check as in saveUpdatedData guards the delete. An anonymous request
            // has an empty auth name, which never matches a numeric UserID.
            if (acc.updatePost(Id).UserID.ToString() == User.Identity.Name)
                acc.deletePost(Id);
            return RedirectToAction("timeline");
        }
    }
}
