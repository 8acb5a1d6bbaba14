/*
 * Maps AnomalySKURecord to the AnomalySKURecords table, where a record is identified by SKU and
 * ShopName together and has no generated key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class AnomalySKURecordMap : IEntityTypeConfiguration<AnomalySKURecord>
    {
        public void Configure(EntityTypeBuilder<AnomalySKURecord> builder)
        {
            builder.ToTable("AnomalySKURecords");
            // Both key parts must be set before saving, and the same SKU may be recorded once per
            // shop.
            builder.HasKey(w => new { w.SKU,w.ShopName});
            builder.Property(w => w.SKU).IsRequired().HasMaxLength(50);
            builder.Property(w => w.ShopName).IsRequired().HasMaxLength(100);
            builder.Property(w => w.LoginName).IsRequired().HasMaxLength(50);
        }
    }
}
