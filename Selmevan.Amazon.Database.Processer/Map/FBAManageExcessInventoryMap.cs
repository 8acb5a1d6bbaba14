/*
 * Maps the manage-excess-inventory report entity to its Entity Framework Core table, with a
 * composite key of shop plus three product codes. Only the key columns and the three bookkeeping
 * columns at the end are required, so partly filled report rows still save.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAManageExcessInventoryMap : IEntityTypeConfiguration<FBAManageExcessInventory>
    {
        public void Configure(EntityTypeBuilder<FBAManageExcessInventory> builder)
        {
            builder.ToTable("FBAManageExcessInventorys");

            // The optional Date is not in the key, so each shop keeps one row per MSKU, FNSKU and
            // Asin combination. Storing the same item from a later report conflicts with the
            // existing row unless that row is replaced.
            builder.HasKey(w => new { w.ShopID, w.MSKU,w.FNSKU, w.Asin });
            builder.Property(w => w.ShopID).IsRequired();
            // Codes longer than 50 characters exceed the column size and fail on save. The same
            // limit applies to FNSKU and Asin.
            builder.Property(w => w.MSKU).HasMaxLength(50).IsRequired();
            builder.Property(w => w.FNSKU).HasMaxLength(50).IsRequired();
            builder.Property(w => w.Asin).HasMaxLength(50).IsRequired();
            builder.Property(w => w.Date).IsRequired(false);
            builder.Property(w => w.ProductName).HasMaxLength(300).IsRequired(false);
            builder.Property(w => w.Condition).IsRequired(false);
            builder.Property(w => w.FulfilledBy).IsRequired(false);
            builder.Property(w => w.TotalQuantity).IsRequired(false);
            builder.Property(w => w.EstimatedExcess).IsRequired(false);
            builder.Property(w => w.DaysOfSupply).IsRequired(false);
            builder.Property(w => w.ExcessThreshold).IsRequired(false);
            builder.Property(w => w.UnitsSoldLast7Days).IsRequired(false);
            builder.Property(w => w.LengtUnitsSoldLast30DayshAndGirth).IsRequired(false);
            builder.Property(w => w.UnitsSoldLast60Days).IsRequired(false);
            builder.Property(w => w.UnitsSoldLast90Days).IsRequired(false);
            builder.Property(w => w.Alert).IsRequired(false);
            builder.Property(w => w.YourPrice).IsRequired(false);
            builder.Property(w => w.LowestPrice).IsRequired(false);
            builder.Property(w => w.BuyboxPrice).IsRequired(false);
            builder.Property(w => w.RecommendedAction).IsRequired(false);
            builder.Property(w => w.HealthyInventoryLevel).IsRequired(false);
            builder.Property(w => w.RecommendedSalesPrice).IsRequired(false);
            builder.Property(w => w.RecommendedSaleDuration).IsRequired(false);
            builder.Property(w => w.EstimatedTotalStorageCost).IsRequired(false);
            builder.Property(w => w.RecommendedRemovalQuantity).IsRequired(false);
            builder.Property(w => w.EstimatedCostSavingsOfRemoval).IsRequired(false);

            // These bookkeeping columns are required. ServerName and ShopName get no length, so as
            // text columns they use the provider's default unbounded size.
            builder.Property(w => w.CreateDate).IsRequired();
            builder.Property(w => w.ServerName).IsRequired();
            builder.Property(w => w.ShopName).IsRequired();
        }
    }
}
