/*
 * Tells Entity Framework Core how to store InventoryLedgerReport rows in the
 * InventoryLedgerReports table, with a composite key that includes the date. The balance and event
 * columns, such as Receipts, Lost and EndingWarehouseBalance, are given maximum lengths, so they
 * are stored as text rather than numbers. Any sum or comparison across ledger rows must parse them
 * first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.Report;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class InventoryLedgerMap : IEntityTypeConfiguration<InventoryLedgerReport>
    {
        public void Configure(EntityTypeBuilder<InventoryLedgerReport> builder)
        {
            builder.ToTable("InventoryLedgerReports");
            // The key includes Date, so a shop keeps one ledger row per MSKU, FNSKU and ASIN for
            // each date, and a report for another date adds to the history.
            builder.HasKey(w => new { w.ShopID, w.MSKU, w.FNSKU, w.ASIN, w.Date });
            builder.Property(w => w.ShopID).IsRequired(true);
            builder.Property(w => w.MSKU).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.FNSKU).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.ASIN).IsRequired(true).HasMaxLength(50);
            // Date is limited to 20 characters and is held as text, so comparing or sorting it as
            // a date depends on the format the loader writes.
            builder.Property(w => w.Date).IsRequired(true).HasMaxLength(20);
            builder.Property(w => w.Title).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.Disposition).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.StartingWarehouseBalance).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.InTransitBetweenWarehouses).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Receipts).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CustomerShipments).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CustomerReturns).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.VendorReturns).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.WarehouseTransferInAndOut).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Found).IsRequired(false).HasMaxLength(50);
            // Lost allows up to 500 characters, ten times the limit of the other event columns, so
            // text that fits here would be too long for any of its neighbours.
            builder.Property(w => w.Lost).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.Damaged).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Disposed).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OtherEvents).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EndingWarehouseBalance).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.UnknownEvents).IsRequired(false).HasMaxLength(50);
            // Location is capped at 10 characters, the tightest limit in this table, so a longer
            // value cannot be saved.
            builder.Property(w => w.Location).IsRequired(false).HasMaxLength(10);
            builder.Property(w => w.Store).IsRequired(false).HasMaxLength(50);
            // These three fields are required and must be set before saving; ServerName and
            // ShopName have no length limit.
            builder.Property(w => w.CreateDate).IsRequired(true);
            builder.Property(w => w.ServerName).IsRequired(true);
            builder.Property(w => w.ShopName).IsRequired(true);
        }
    }
}
