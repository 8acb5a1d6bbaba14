/*
 * Maps the ShipmentDataDetail entity to the ShipmentDataDetails table with a database-generated
 * integer key. The shipment id, SKU, network SKU and release date may be null, while the three
 * quantities and both timestamps must be set.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// ShipmentData和配置文件的映射关系
    /// </summary>
    public class ShipmentDataDetailsMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.ShipmentDataDetail>
    {
        /// <summary>
        /// 映射数据库
        /// </summary>
        /// <param name="builder"></param>
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.ShipmentDataDetail> builder)
        {
            builder.ToTable("ShipmentDataDetails");
            builder.HasKey(w => w.DetailsId);
            builder.Property(w => w.DetailsId).UseIdentityColumn(1, 1);
            builder.Property(w => w.ShipmentId).HasMaxLength(50).IsRequired(false);
            // No max length is set, so the SKU gets the provider's default unbounded string
            // column.
            builder.Property(w => w.SellerSKU).IsRequired(false);
            builder.Property(w => w.QuantityShipped).IsRequired();
            builder.Property(w => w.QuantityInCase).IsRequired();
            builder.Property(w => w.QuantityReceived).IsRequired();
            // Allows up to 500 characters, wider than the 50 allowed for ShipmentId; a longer
            // value makes the SQL Server insert fail.
            builder.Property(w => w.FulfillmentNetworkSKU).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ReleaseDate).IsRequired(false);
            builder.Property(w => w.CreateTime).IsRequired();
            builder.Property(w => w.UpdateTime).IsRequired();
            builder.Property(w => w.ServerName).IsRequired();
        }
    }
}
