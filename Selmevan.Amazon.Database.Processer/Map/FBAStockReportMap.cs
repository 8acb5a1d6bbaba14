/*
 * Tells Entity Framework Core how to store FBAManageInventory rows in the FBAStocks table. It sets
 * a composite key, says which columns are required, and caps the length of the text columns. The
 * key has no date, so a shop keeps one current row per SKU, FNSKU and ASIN combination. A later
 * report for the same item has to update that row, because inserting a second row with the same
 * four values violates the key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAStockReportMap : IEntityTypeConfiguration<FBAManageInventory>
    {
        public void Configure(EntityTypeBuilder<FBAManageInventory> builder)
        {
            builder.ToTable("FBAStocks");
            // Any two rows that match on all four of these values are the same record, even if
            // their quantities or names differ; a difference in any one value makes a separate
            // row.
            builder.HasKey(w => new { w.ShopID,w.Sku ,w.Fnsku,w.Asin});
            builder.Property(w => w.ShopID).IsRequired(true);
            builder.Property(w => w.Sku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Fnsku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Asin).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.ProductName).IsRequired(false).HasMaxLength(300);
            builder.Property(w => w.Condition).IsRequired(false).HasMaxLength(50);
            // Marking these numeric fields optional only works if the entity declares them
            // nullable; EF Core refuses IsRequired(false) on a non-nullable value type when it
            // builds the model.
            builder.Property(w => w.YourPrice).IsRequired(false);
            builder.Property(w => w.MfnListingExists).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.MfnFulfillableQuantity).IsRequired(false);
            builder.Property(w => w.AfnListingExists).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.AfnWarehouseQuantity).IsRequired(false);
            builder.Property(w => w.AfnFulfillableQuantity).IsRequired(false);
            builder.Property(w => w.AfnUnsellableQuantity).IsRequired(false);
            builder.Property(w => w.AfnReservedQuantity).IsRequired(false);
            builder.Property(w => w.AfnTotalQuantity).IsRequired(false);
            builder.Property(w => w.PerUnitVolume).IsRequired(false);
            builder.Property(w => w.AfnInboundWorkingQuantity).IsRequired(false);
            builder.Property(w => w.AfnInboundShippedQuantity).IsRequired(false);
            builder.Property(w => w.AfnInboundReceivingQuantity).IsRequired(false);
            builder.Property(w => w.AfnResearchingQuantity).IsRequired(false);
            builder.Property(w => w.AfnReservedFutureSupply).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.AfnFutureSupplyBuyable).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CreateDate).IsRequired(true);
            // ShopName and ServerName have no length limit, so unlike the key columns they map to
            // the provider's unbounded text type.
            builder.Property(w => w.ShopName).IsRequired(true);
            builder.Property(w => w.ServerName).IsRequired(true);
            builder.Property(w => w.InvalidStock).IsRequired(false);
            builder.Property(w=>w.TruncateSku).IsRequired(false).HasMaxLength(50);
        }
    }
}
