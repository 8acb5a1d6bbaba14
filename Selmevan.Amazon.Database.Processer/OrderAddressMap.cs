/*
 * Configures the OrderAddress table for delivery addresses. It gets an identity key from 1
 * stepping by 1; every address part, the phone and the confidentiality flag are optional, and the
 * two timestamps and ServerName are required.
 */
namespace Selmevan.Amazon.Database.Processer
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using Selmevan.Amazon.Entity;
    public class OrderAddressMap : IEntityTypeConfiguration<OrderAddress>
    {
        public void Configure(EntityTypeBuilder<OrderAddress> builder)
        {
            builder.ToTable("OrderAddress");
            builder.HasKey(w => w.Id);
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            // Columns created from this model get these lengths. Longer values fail when the
            // change is saved rather than being cut, because EF Core does not check lengths
            // itself.
            builder.Property(w => w.Name).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.AddressLine1).IsRequired(false).HasMaxLength(200);
            builder.Property(w => w.District).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.City).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.StateOrRegion).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.CountryCode).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.PostalCode).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.AddressLine2).IsRequired(false).HasMaxLength(200);
            builder.Property(w => w.AddressLine3).IsRequired(false).HasMaxLength(200);
            builder.Property(w => w.AddressType).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.County).IsRequired(false).HasMaxLength(200);
            builder.Property(w => w.Municipality).IsRequired(false).HasMaxLength(200);
            builder.Property(w => w.Phone).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsAddressSharingConfidential).IsRequired(false);
            builder.Property(w => w.CreateTime).IsRequired(true);
            builder.Property(w => w.UpdateTime).IsRequired(true);
            // ServerName is the only required property with a length cap, so a null value here is
            // rejected on save.
            builder.Property(w => w.ServerName).IsRequired(true).HasMaxLength(50);
        }
    }
}
