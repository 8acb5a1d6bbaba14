/*
 * Maps ShopAuthLog onto the ShopAuthLogs table, keyed by a database-generated Id, with Content and
 * OperationUser optional and OperationDate required.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class ShopAuthLogMap : IEntityTypeConfiguration<ShopAuthLog>
    {
        public void Configure(EntityTypeBuilder<ShopAuthLog> builder)
        {
            builder.ToTable("ShopAuthLogs");
            builder.HasKey(w => w.Id);
            // Seed 1, step 1: inserts leave Id to the database, which hands out 1, 2, 3 and so on.
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.Content).IsRequired(false);
            builder.Property(w => w.OperationUser).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OperationDate).IsRequired();
        }
    }
}
