/*
 * Tells Entity Framework Core how to store the FBA inventory-health report entity: the table name,
 * a four-part composite key, and, column by column, whether NULL is allowed and how long some
 * strings may be. Configure is the only member, keeps no state of its own, and only records
 * settings on the builder EF Core passes in when it builds the model; nothing is read or written
 * here. If a property is named twice, the later call wins.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity.Report.FBA;

namespace Selmevan.Amazon.Database.Processer.Map
{
    /// <summary>
    /// Implementing IEntityTypeConfiguration&lt;T&gt; lets the context apply this class by type
    /// while building its model. The table therefore gets this shape only if this configuration is
    /// applied.
    /// </summary>
    public class FBAManageInventoryHealthReportMap : IEntityTypeConfiguration<FBAManageInventoryHealthReport>
    {
        /// <summary>
        /// Every line chains a setting onto a single property builder. Property(w =&gt; w.X) needs
        /// a simple member access, so renaming an entity property breaks compilation here rather
        /// than at run time.
        /// </summary>
        public void Configure(EntityTypeBuilder<FBAManageInventoryHealthReport> builder)
        {
            // The table name is fixed, so migrations or hand-made schema must use this exact name.
            builder.ToTable("FBAManageInventoryHealthReports");
            // Composite key of ShopID, Sku, Fnsku and Asin, so each shop holds one row per product
            // combination; a second snapshot for the same trio of one shop updates or conflicts
            // rather than adding history.
            builder.HasKey(w => new {
                                     ShopID = w.ShopID,
                                     Sku = w.Sku,
                                     Fnsku = w.Fnsku,
                                     Asin = w.Asin});

            // SnapshotDate is NOT NULL but not in the key, so rows carry their snapshot date
            // without it taking part in uniqueness.
            builder.Property(w => w.SnapshotDate).IsRequired(true);
            // Sku, Fnsku and Asin are key parts capped at 50 characters. EF Core does not check
            // the length on save; any limit comes from the column type the database creates.
            builder.Property(w => w.Sku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Fnsku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Asin).IsRequired(true).HasMaxLength(50);
            // ProductName is the only descriptive text given a longer cap, 300 characters.
            builder.Property(w => w.ProductName).IsRequired(false).HasMaxLength(300);
            // From here on most columns are optional. IsRequired(false) needs a property type that
            // can hold null, a reference type or Nullable<T>; EF Core rejects it on a non-nullable
            // value type when the model is built. String columns without HasMaxLength get the
            // provider's default, usually unbounded, text type.
            builder.Property(w => w.Condition).IsRequired(false);
            builder.Property(w => w.Available).IsRequired(false);
            builder.Property(w => w.PendingRemovalQuantity).IsRequired(false);
            // The first set of age bands runs 0–90, 91–180, 181–270, 271–365, 366–455 and 456+
            // days; a finer set appears further down.
            builder.Property(w => w.InvAge0To90Days).IsRequired(false);
            builder.Property(w => w.InvAge91To180Days).IsRequired(false);
            builder.Property(w => w.InvAge181To270Days).IsRequired(false);
            builder.Property(w => w.InvAge271To365Days).IsRequired(false);
            builder.Property(w => w.InvAge366To455Days).IsRequired(false);
            builder.Property(w => w.InvAge456PlusDays).IsRequired(false);
            builder.Property(w => w.Currency).IsRequired(false);
            // Trailing unit counts over 7, 30, 60 and 90 days; the sales-amount equivalents follow
            // later as separate columns.
            builder.Property(w => w.UnitsShippedT7).IsRequired(false);
            builder.Property(w => w.UnitsShippedT30).IsRequired(false);
            builder.Property(w => w.UnitsShippedT60).IsRequired(false);
            builder.Property(w => w.UnitsShippedT90).IsRequired(false);
            builder.Property(w => w.Alert).IsRequired(false);
            builder.Property(w => w.YourPrice).IsRequired(false);
            builder.Property(w => w.SalesPrice).IsRequired(false);
            builder.Property(w => w.LowestPriceNewPlusShipping).IsRequired(false);
            builder.Property(w => w.LowestPriceUsed).IsRequired(false);
            builder.Property(w => w.RecommendedAction).IsRequired(false);
            builder.Property(w => w.HealthyInventoryLevel).IsRequired(false);
            builder.Property(w => w.RecommendedSalesPrice).IsRequired(false);
            builder.Property(w => w.RecommendedSaleDurationDays).IsRequired(false);
            builder.Property(w => w.RecommendedRemovalQuantity).IsRequired(false);
            builder.Property(w => w.EstimatedCostSavingsOfRecommendedActions).IsRequired(false);
            builder.Property(w => w.SellThrough).IsRequired(false);
            builder.Property(w => w.ItemVolume).IsRequired(false);
            builder.Property(w => w.VolumeUnitMeasurement).IsRequired(false);
            builder.Property(w => w.StorageType).IsRequired(false);
            builder.Property(w => w.StorageVolume).IsRequired(false);
            builder.Property(w => w.Marketplace).IsRequired(false);
            builder.Property(w => w.ProductGroup).IsRequired(false);
            builder.Property(w => w.SalesRank).IsRequired(false);
            builder.Property(w => w.DaysOfSupply).IsRequired(false);
            builder.Property(w => w.EstimatedExcessQuantity).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT30).IsRequired(false);
            builder.Property(w => w.WeeksOfCoverT90).IsRequired(false);
            builder.Property(w => w.FeaturedofferPrice).IsRequired(false);
            builder.Property(w => w.SalesShippedLast7Days).IsRequired(false);
            builder.Property(w => w.SalesShippedLast30Days).IsRequired(false);
            builder.Property(w => w.SalesShippedLast60Days).IsRequired(false);
            builder.Property(w => w.SalesShippedLast90Days).IsRequired(false);
            // The second set of age bands (0–30, 31–60, 61–90, 181–330, 331–365) is stored
            // alongside the first, so both breakdowns can be kept on one row.
            builder.Property(w => w.InvAge0To30Days).IsRequired(false);
            builder.Property(w => w.InvAge31To60Days).IsRequired(false);
            builder.Property(w => w.InvAge61To90Days).IsRequired(false);
            builder.Property(w => w.InvAge181To330Days).IsRequired(false);
            builder.Property(w => w.InvAge331To365Days).IsRequired(false);
            builder.Property(w => w.EstimatedStorageCostNextMonth).IsRequired(false);
            builder.Property(w => w.InboundQuantity).IsRequired(false);
            builder.Property(w => w.InboundWorking).IsRequired(false);
            builder.Property(w => w.InboundShipped).IsRequired(false);
            builder.Property(w => w.InboundReceived).IsRequired(false);
            builder.Property(w => w.NoSaleLast6Months).IsRequired(false);
            builder.Property(w => w.ReservedQuantity).IsRequired(false);
            builder.Property(w => w.UnfulfillableQuantity).IsRequired(false);
            // Columns come in pairs per age band from 181–210 up to 456+ days: a quantity to be
            // charged and its matching estimate. Adding a band means adding both members of the
            // pair.
            builder.Property(w => w.QuantityToBeChargedAis181To210Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis181To210Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis211To240Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis211To240Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis241To270Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis241To270Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis271To300Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis271To300Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis301To330Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis301To330Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis331To365Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis331To365Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis366To455Days).IsRequired(false);
            builder.Property(w => w.EstimatedAis366To455Days).IsRequired(false);
            builder.Property(w => w.QuantityToBeChargedAis456PlusDays).IsRequired(false);
            builder.Property(w => w.EstimatedAis456PlusDays).IsRequired(false);
            builder.Property(w => w.HistoricalDaysOfSupply).IsRequired(false);
            builder.Property(w => w.FbaMinimumInventoryLevel).IsRequired(false);
            builder.Property(w => w.FbaInventoryLevelHealthStatus).IsRequired(false);
            builder.Property(w => w.RecommendedShipInQuantity).IsRequired(false);
            builder.Property(w => w.RecommendedShipInDate).IsRequired(false);
            // From here the remaining optional columns are capped at 50 characters, the same bound
            // as the string key parts.
            builder.Property(w => w.LastUpdatedDateForHistoricalDaysOfSupply).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsExemptedFromLowInventoryLevelFee).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsLowInventoryLevelFeeAppliedInCurrentWeek).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ShortTermHistoricalDaysOfSupply).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.LongTermHistoricalDaysOfSupply).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.InventoryAgeSnapshotDate).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.InventorySupplyAtFBA).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ReservedFCTransfer).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ReservedFCProcessing).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ReservedCustomerOrder).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.TotalDaysOfSupply).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Supplier).IsRequired(false).HasMaxLength(50);
            // ShopID is the first key part. EF Core treats key properties as required whatever
            // this call says, so the setting is kept consistent with the key.
            builder.Property(w => w.ShopID).IsRequired(true);
            // CreateDate, ServerName and ShopName are mandatory audit and shop columns without a
            // length limit.
            builder.Property(w => w.CreateDate).IsRequired(true);
            builder.Property(w => w.ServerName).IsRequired(true);
            builder.Property(w => w.ShopName).IsRequired(true);
        }
    }
}
