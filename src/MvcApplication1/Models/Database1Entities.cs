using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace MvcApplication1.Models
{
    // Stand-in for the SQL Server database the site was written for: PostgreSQL through EF Core.
    public class Database1Entities : DbContext
    {
        public DbSet<User> Users { get; set; }
        public DbSet<TimeLine> TimeLines { get; set; }
        public DbSet<Messages> Messages1 { get; set; }

        /// <summary>
        /// The connection string named "Database1Entities" must be in config, or reading
        /// ConnectionString throws. A new context is built on every use.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseNpgsql(ConfigurationManager.ConnectionStrings["Database1Entities"].ConnectionString);
        }
    }
}
