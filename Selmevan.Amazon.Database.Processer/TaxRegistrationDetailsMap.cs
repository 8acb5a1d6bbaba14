/*
 * Maps the TaxRegistrationDetails entity to the TaxRegistrationDetails table, keyed by
 * TaxRegistrationId. Each row must carry an order id of up to 50 characters, while the
 * registration type, location parts and warehouse id are optional and also capped at 50.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// 订单注册税务信息表
    /// </summary>
    public class TaxRegistrationDetailsMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.TaxRegistrationDetails>
    {
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.TaxRegistrationDetails> builder)
        {
            builder.ToTable("TaxRegistrationDetails");
            // No identity is configured for this key, so whether its value comes from the database
            // or the caller follows EF Core conventions for its type.
            builder.HasKey(w => w.TaxRegistrationId);
            builder.Property(w => w.TaxRegistrationType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Country).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.State).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.District).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Province).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.City).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.WarehouseId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.AmazonOrderId).IsRequired().HasMaxLength(50);
        }
    }
}
