/*
 * Maps PlatformChannelSKU to the JXC_PlatformChannelSKU table, keyed on MSKU, platform and account
 * together. Most descriptive and audit columns are optional, while CreateUser and the
 * combined-shipping flag are required.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Database.ERP.Maps
{
    public class PlatformChannelSKUMap : IEntityTypeConfiguration<PlatformChannelSKU>
    {
        public void Configure(EntityTypeBuilder<PlatformChannelSKU> builder)
        {
            builder.ToTable("JXC_PlatformChannelSKU");

            // A composite key, so one MSKU can appear once for each platform and account pair. For
            // example, the same MSKU under two account numbers on one platform gives two rows, but
            // inserting that pair twice collides.
            builder.HasKey(u => new { u.MSKU,u.Platform,u.AccountNo});

            builder.Property(u => u.MSKU).HasMaxLength(50).IsRequired();
            builder.Property(u => u.Platform).HasMaxLength(50).IsRequired();
            // AccountNo is a key part with no length set, unlike MSKU and Platform.
            builder.Property(u => u.AccountNo).IsRequired();
            builder.Property(u => u.SKU).IsRequired(false);
            builder.Property(u => u.ObjectKey).HasMaxLength(50).IsRequired(false);
            builder.Property(u => u.CreateUser).HasMaxLength(50).IsRequired();
            builder.Property(u => u.UpdateUser).HasMaxLength(50).IsRequired(false);
            // CreateDate is nullable here, while CreateUser above is required.
            builder.Property(u => u.CreateDate).IsRequired(false);
            builder.Property(u => u.UpdateDate).IsRequired(false);
            builder.Property(u => u.ChargePerson).HasMaxLength(50).IsRequired(false);
            builder.Property(u => u.IsCombinedShipping).IsRequired();          
        }
    }
}
