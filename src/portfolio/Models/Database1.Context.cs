/*
 * Entity Framework context over the contacts set, using the Database1Entities connection string.
 */
namespace portfolio.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class Database1Entities : DbContext
    {
        public Database1Entities()
            : base("name=Database1Entities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here blocks code-first model building.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<contact> contacts { get; set; }
    }
}
