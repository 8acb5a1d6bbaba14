/*
 * Maps the ShipFromAddress entity to the ShipFromAddress table, keyed by a database-generated
 * integer id. Most address parts are optional and capped at 50 characters, and the first address
 * line may hold up to 500.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// 物流 来源 地址
    /// </summary>
    public class ShipFromAddressMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.ShipFromAddress>
    {
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.ShipFromAddress> builder)
        {
            builder.ToTable("ShipFromAddress");
            builder.HasKey(w => w.Id);
            // SQL Server identity with seed 1 and step 1: the first saved address gets id 1 and
            // the next gets 2, all set by the database on insert.
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.Name).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.AddressLine1).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.DistrictOrCounty).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.City).IsRequired(false).HasMaxLength(50);
            // The state or province code is the only required address part, so inserting an
            // address without it fails.
            builder.Property(w => w.StateOrProvinceCode).IsRequired().HasMaxLength(50);
            builder.Property(w => w.CountryCode).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.PostalCode).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CreateTime).IsRequired();
            builder.Property(w => w.UpdateTime).IsRequired();
            builder.Property(w => w.ServerName).IsRequired();
        }
    }
}
