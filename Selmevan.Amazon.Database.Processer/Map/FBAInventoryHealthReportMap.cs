/*
 * Maps the FBA inventory health report entity to an Entity Framework Core table, setting its
 * composite key, its required columns and its text lengths. A row is identified by shop plus the
 * three product codes, so the snapshot date is stored but is not part of the row's identity.
 * Almost every report metric is optional, so rows with blank cells save as nulls.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAInventoryHealthReportMap : IEntityTypeConfiguration<FBAInventoryHealthReport>
    {
        public void Configure(EntityTypeBuilder<FBAInventoryHealthReport> builder)
        {
            // Fixes the table name so it does not follow the entity class name.
            builder.ToTable("FBAInventoryHealthReports");

            // Because SnapshotDate is outside the key, a shop holds one row per Sku, Fnsku and
            // Asin. Saving a later snapshot of the same item conflicts with the existing row
            // unless that row is updated.
            builder.HasKey(w => new { w.ShopID,w.Sku,w.Fnsku,w.Asin  });
            builder.Property(w => w.ShopID).IsRequired();
            builder.Property(w => w.SnapshotDate).IsRequired();
            // The 50-character limit sets the column size, so a longer code fails on save instead
            // of being stored. ProductName gets 300 characters.
            builder.Property(w => w.Sku).HasMaxLength(50).IsRequired();
            builder.Property(w => w.Fnsku).HasMaxLength(50).IsRequired();
            builder.Property(w => w.Asin).HasMaxLength(50).IsRequired();
            builder.Property(w => w.ProductName).HasMaxLength(300).IsRequired(false);

            // EF Core accepts IsRequired(false) only on reference types or nullable value types,
            // so making any of these properties non-nullable would make model building throw.
            builder.Property(w => w.Condition).IsRequired(false);
            builder.Property(w => w.SalesRank).IsRequired(false);
            builder.Property(w => w.ProductGroup).IsRequired(false);
            builder.Property(w => w.TotalQuantity).IsRequired(false);
            builder.Property(w => w.SellableQuantity).IsRequired(false);
            builder.Property(w => w.UnsellableQuantity).IsRequired(false);
            builder.Property(w => w.InvAge0To90Days).IsRequired(false);
            builder.Property(w => w.InvAge91To180Days).IsRequired(false);
            builder.Property(w => w.InvAge181To270Days).IsRequired(false);
            builder.Property(w => w.InvAge271To365Days).IsRequired(false);
            builder.Property(w => w.InvAge365PlusDays).IsRequired(false);
            builder.Property(w => w.UnitsShippedLast24Hrs).IsRequired(false);
            builder.Property(w => w.UnitsShippedLast7Days).IsRequired(false);
            builder.Property(w => w.UnitsShippedLast30Days).IsRequired(false);
            builder.Property(w => w.UnitsShippedLast90Days).IsRequired(false);
            builder.Property(w => w.UnitsShippedLast180Days).IsRequired(false);
            builder.Property(w => w.UnitsShippedLast365Days).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT7).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT30).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT90).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT180).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT365).IsRequired(false);
            builder.Property(w => w.NumAfnNewSellers).IsRequired(false);
            builder.Property(w => w.NumAfnUsedSellers).IsRequired(false);
            builder.Property(w => w.Currency).IsRequired(false);
            builder.Property(w => w.YourPrice).IsRequired(false);
            builder.Property(w => w.SalesPrice).IsRequired(false);
            builder.Property(w => w.LowestAfnNewPrice).IsRequired(false);
            builder.Property(w => w.LowestAfnUsedPrice).IsRequired(false);
            builder.Property(w => w.LowestMfnNewPrice).IsRequired(false);
            builder.Property(w => w.LowestMfnUsedPrice).IsRequired(false);
            builder.Property(w => w.QtyToBeChargedLtsf12Mo).IsRequired(false);
            builder.Property(w => w.QtyInLongTermStorageProgram).IsRequired(false);
            builder.Property(w => w.QtyWithRemovalsInProgress).IsRequired(false);
            builder.Property(w => w.ProjectedLtsf12Mo).IsRequired(false);
            builder.Property(w => w.PerUnitVolume).IsRequired(false);
            builder.Property(w => w.IsHazmat).IsRequired(false);
            builder.Property(w => w.InBoundQuantity).IsRequired(false);
            builder.Property(w => w.AsinLimit).IsRequired(false);
            builder.Property(w => w.InboundRecommendQuantity).IsRequired(false);
            builder.Property(w => w.QtyToBeChargedLtsf6Mo).IsRequired(false);
            builder.Property(w => w.ProjectedLtsf6Mo).IsRequired(false);


            // Unlike the metrics above, these three must have a value on every insert. ServerName
            // and ShopName have no length, so as text columns they get the provider's default
            // unbounded size.
            builder.Property(w => w.CreateDate).IsRequired();
            builder.Property(w => w.ServerName).IsRequired();
            builder.Property(w => w.ShopName).IsRequired();
            // TruncateSku is optional but capped at 50 characters, like Sku.
            builder.Property(w => w.TruncateSku).IsRequired(false).HasMaxLength(50);
        }
    }
}
