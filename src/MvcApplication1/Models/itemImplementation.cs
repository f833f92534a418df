/*
 * Provides ad lookups for browsing. loadedItems matches the category exactly. loadedItems1 builds
 * one query that is narrowed by exact city and by a company-or-description substring, and each
 * filter applies only when its argument is non-empty; with both empty, every ad is returned.
 */
using System.Collections.Generic;
using System.Linq;

namespace MvcApplication1.Models
{
    public class itemImplementation
    {
        public List<TimeLine> loadedItems(string cat)
        {
            var db = new Database1Entities();
            return db.TimeLines.Where(x => x.Category == cat).ToList();
        }

        public List<TimeLine> loadedItems1(string searchbar, string city)
        {
            var db = new Database1Entities();
            var result = db.TimeLines.AsQueryable();
            if (!string.IsNullOrEmpty(city))
                result = result.Where(x => x.City == city);
            if (!string.IsNullOrEmpty(searchbar))
                result = result.Where(x => x.Company.Contains(searchbar) || x.Description.Contains(searchbar));
            return result.ToList();
        }
    }
}
