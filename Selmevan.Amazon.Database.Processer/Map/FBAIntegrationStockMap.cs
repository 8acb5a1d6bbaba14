/*
 * Maps FBAIntegrationStock to the FBAIntegrationStocks table for EF Core. Rows are keyed by shop
 * name and SKU, and every stock quantity column is required.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAIntegrationStockMap : IEntityTypeConfiguration<FBAIntegrationStock>
    {
        public void Configure(EntityTypeBuilder<FBAIntegrationStock> builder)
        {
            //table
            builder.ToTable("FBAIntegrationStocks");

            // There is one row per ShopName and Sku pair, so saving a second row for the same pair
            // conflicts with the existing one.
            builder.HasKey(w => new { ShopName = w.ShopName, Sku = w.Sku });
            builder.Property(w => w.ShopName).IsRequired(true);
            builder.Property(w => w.Sku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.IsOnSale).IsRequired(true);
            builder.Property(w => w.WarehouseStock).IsRequired(true);
            builder.Property(w => w.AfnFulfillableQuantity).IsRequired(true);
            builder.Property(w => w.AfnReservedQuantity).IsRequired(true);
            builder.Property(w => w.SellableQuantity).IsRequired(true);
            builder.Property(w => w.TransitStock).IsRequired(true);
            builder.Property(w => w.AfnInboundWorkingQuantity).IsRequired(true);
            builder.Property(w => w.AfnInboundShippedQuantity).IsRequired(true);
            builder.Property(w => w.AfnInboundReceivingQuantity).IsRequired(true);
            // TruncateSku is the only optional column, with the same 50 cap as Sku.
            builder.Property(w => w.TruncateSku).IsRequired(false).HasMaxLength(50);
        }
    }
}
