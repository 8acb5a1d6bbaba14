/*
 * Configures the FBAIssuedList table with a database-generated key, a required Sku and a required
 * creator and creation time.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAIssuedListMap : IEntityTypeConfiguration<FBAIssuedList>
    {
        public void Configure(EntityTypeBuilder<FBAIssuedList> builder)
        {
            builder.ToTable("FBAIssuedList");
            builder.HasKey(w => w.Id);
            // The identity column starts at 1 and steps by 1, so inserts should leave Id unset and
            // read the generated value after saving.
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.Sku).IsRequired();

            builder.Property(w => w.CreateUser).IsRequired().HasMaxLength(50);
            builder.Property(w => w.CreateTime).IsRequired();
        }
    }
}
