/*
 * Handles data access for accounts and ads, and each method opens a fresh Database1Entities
 * context, so no entity stays tracked between calls. Passwords are hashed on insert. They are
 * checked in memory with Crypto.VerifyHashedPassword after filtering by email, because the hash
 * comparison cannot run in the database. verify answers whether any match exists, and getId
 * returns that match's id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Helpers;

namespace MvcApplication1.Models
{
    public class accountImplementation
    {
        public List<TimeLine> timeline(string mail, int id)
        {
            var db = new Database1Entities();
            return db.TimeLines.Where(x => x.UserID == id).ToList();
        }

        public void insert(User user)
        {
            var db = new Database1Entities();
            user.Password = Crypto.HashPassword(user.Password ?? "");
            db.Users.Add(user);
            db.SaveChanges();
        }

        public bool verify(string email, string password)
        {
            var db = new Database1Entities();
            // Several users may share an email, and the result is true if any of them matches the
            // password; a null password is compared as "".
            return db.Users.Where(x => x.Email == email).AsEnumerable().Any(x => Crypto.VerifyHashedPassword(x.Password, password ?? ""));
        }

        public int getId(string email, string password)
        {
            var db = new Database1Entities();
            // First throws InvalidOperationException when no user matches, so callers check verify
            // before calling this.
            return db.Users.Where(x => x.Email == email).AsEnumerable().First(x => Crypto.VerifyHashedPassword(x.Password, password ?? "")).Id;
        }

        public void saveTimeLineData(TimeLine post)
        {
            var db = new Database1Entities();
            db.TimeLines.Add(post);
            db.SaveChanges();
        }

        public byte[] GetImageFromDataBase(int id)
        {
            var db = new Database1Entities();
            // Returns null when no ad has this id.
            return db.TimeLines.Where(x => x.Id == id).Select(x => x.Photo).FirstOrDefault();
        }

        public TimeLine updatePost(int id)
        {
            var db = new Database1Entities();
            return db.TimeLines.Find(id);
        }

        public void saveUpdatedData(int id, TimeLine post)
        {
            var db = new Database1Entities();
            // Find returns null for an unknown id, and the next line then throws
            // NullReferenceException.
            var stored = db.TimeLines.Find(id);
            // A null field in post keeps the stored value, so only the fields supplied change;
            // Category and UserID are never copied here.
            stored.Photo = post.Photo ?? stored.Photo;
            stored.Phone = post.Phone ?? stored.Phone;
            stored.Company = post.Company ?? stored.Company;
            stored.Description = post.Description ?? stored.Description;
            stored.Prices = post.Prices ?? stored.Prices;
            stored.City = post.City ?? stored.City;
            stored.StreetAddress = post.StreetAddress ?? stored.StreetAddress;
            db.SaveChanges();
        }

        public void deletePost(int id)
        {
            var db = new Database1Entities();
            db.TimeLines.Remove(db.TimeLines.Find(id));
            db.SaveChanges();
        }
    }
}
