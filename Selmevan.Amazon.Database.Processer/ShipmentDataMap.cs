/*
 * Maps the ShipmentData entity to the ShipmentData table, keyed by ShipmentId. The name,
 * destination, status, label prep and box-source columns are optional, while the cases flag,
 * address id, timestamps, shop name and server name are required.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// ShipmentData和配置文件的映射关系
    /// </summary>
    public class ShipmentDataMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.ShipmentData>
    {
        /// <summary>
        /// 映射数据库
        /// </summary>
        /// <param name="builder"></param>
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.ShipmentData> builder)
        {
            builder.ToTable("ShipmentData");
            // No identity or length is configured for this key, so its column type and value
            // generation follow EF Core conventions for the property's type.
            builder.HasKey(w => w.ShipmentId);
            builder.Property(w => w.ShipmentName).IsRequired(false);
            builder.Property(w => w.DestinationFulfillmentCenterId).IsRequired(false);
            builder.Property(w => w.ShipmentStatus).IsRequired(false);
            // This is the only column here with an explicit length, 500 characters; the other
            // optional strings keep the default width.
            builder.Property(w => w.LabelPrepType).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.AreCasesRequired).IsRequired();
            builder.Property(w => w.BoxContentsSource).IsRequired(false);
            builder.Property(w => w.AddressId).IsRequired();
            builder.Property(w => w.CreateTime).IsRequired();
            builder.Property(w => w.UpdateTime).IsRequired();
            builder.Property(w => w.ShopName).IsRequired();
            builder.Property(w => w.ServerName).IsRequired();
        }
    }
}
