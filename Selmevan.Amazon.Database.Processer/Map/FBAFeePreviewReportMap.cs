/*
 * Maps the FBAFeePreviewReport entity to the FBAFeePreviewReports table for EF Core. It sets a
 * four-part composite key, required identity and source columns, and optional descriptive and fee
 * columns with length caps. Configure runs once while EF Core builds the model, so edits here
 * change the schema the context expects.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAFeePreviewReportMap : IEntityTypeConfiguration<FBAFeePreviewReport>
    {
        public void Configure(EntityTypeBuilder<FBAFeePreviewReport> builder)
        {
            //table
            builder.ToTable("FBAFeePreviewReports");

            // The anonymous type lists the key parts in the order ShopID, Sku, Fnsku, Asin. A row
            // is unique only for that whole combination, so the same Sku may appear under several
            // shops, or twice in one shop with a different Fnsku or Asin.
            builder.HasKey(w => new { ShopID = w.ShopID, Sku = w.Sku,  Fnsku = w.Fnsku, Asin = w.Asin });
            //propertyconfiguration
            builder.Property(w => w.ShopID).IsRequired(true);
            // Sku, Fnsku and Asin are key parts capped at 50 characters. EF Core treats key
            // properties as required anyway, so IsRequired(true) on them only restates that.
            builder.Property(w => w.Sku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Fnsku).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Asin).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.AmazonStore).IsRequired(false).HasMaxLength(10);
            builder.Property(w => w.ProductName).IsRequired(false).HasMaxLength(300);
            builder.Property(w => w.ProductGroup).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Brand).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.FulfilledBy).IsRequired(false).HasMaxLength(50);
            // Prices, side lengths, weights and every fee below are optional with the same 50 cap,
            // so a report row may leave any of them null.
            builder.Property(w => w.YourPrice).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.SalesPrice).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.LongestSide).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.MedianSide).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ShortestSide).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.LengthAndGirth).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.UnitOfDimension).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ItemPackageWeight).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.UnitOfWeight).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ProductSizeTier).IsRequired(false).HasMaxLength(50);
            // Currency shares the cap of 10 with AmazonStore, the narrowest limit in this table.
            builder.Property(w => w.Currency).IsRequired(false).HasMaxLength(10);
            builder.Property(w => w.EstimatedFeeTotal).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedReferralFeePerUnit).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedVariableClosingFee).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedOrderHandlingFeePerOrder).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedPickPackFeePerUnit).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedWeightHandlingFeePerUnit).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ExpectedFulfillmentFeePerUnit).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedFutureFee).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedFutureOrderHandlingFeePerOrder).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedFuturePickPackFeePerUnit).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EstimatedFutureWeightHandlingFeePerUnit).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ExpectedFutureFulfillmentFeePerUnit).IsRequired(false).HasMaxLength(50);
            // CreateDate, ServerName and ShopName are required but not part of the key, so a row
            // without them is rejected. ServerName and ShopName get no length cap.
            builder.Property(w => w.CreateDate).IsRequired(true);
            builder.Property(w => w.ServerName).IsRequired(true);
            builder.Property(w => w.ShopName).IsRequired(true);
        }
    }
}
