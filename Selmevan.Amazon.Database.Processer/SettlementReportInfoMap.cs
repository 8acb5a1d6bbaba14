/*
 * Maps each settlement report line to the SettlementReportInfo table for Entity Framework Core. Id
 * is the key and SettlementId is the only other required column. Every remaining field is
 * nullable, so a line that fills only some of the fee, price, promotion or payment groups can
 * still be stored.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer
{
    public class SettlementReportInfoMap : IEntityTypeConfiguration<SettlementReportInfo>
    {

        public void Configure(EntityTypeBuilder<SettlementReportInfo> builder)
        {
            builder.ToTable("SettlementReportInfo");

            // Id is the key, not SettlementId, so one SettlementId can appear on many rows.
            builder.HasKey(w => w.Id);

            // SettlementId is NOT NULL, so a line cannot be saved until its settlement id is set.
            builder.Property(w => w.SettlementId).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.TransactionType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OrderId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.MerchantOrderId).IsRequired(false).HasMaxLength(50);
            // AdjustmentId allows 250 characters, wider than the 50 given to the other id columns.
            builder.Property(w => w.AdjustmentId).IsRequired(false).HasMaxLength(250);
            builder.Property(w => w.ShipmentId).IsRequired(false).HasMaxLength(50);

            builder.Property(w => w.MarketplaceName).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ShipmentFeeType).IsRequired(false).HasMaxLength(50);
            // Amount columns get no length or precision setting here, so their SQL type comes from
            // the property's CLR type and the provider's defaults.
            builder.Property(w => w.ShipmentFeeAmount).IsRequired(false);
            builder.Property(w => w.OrderFeeType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OrderFeeAmount).IsRequired(false);
            builder.Property(w => w.FulfillmentId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.PostedDate).IsRequired(false);

            builder.Property(w => w.OrderItemCode).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.MerchantOrderItemId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.MerchantAdjustmentItemId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Sku).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.QuantityPurchased).IsRequired(false);
            builder.Property(w => w.PriceType).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.PriceAmount).IsRequired(false);
            builder.Property(w => w.ItemRelatedFeeType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ItemRelatedFeeAmount).IsRequired(false);

            builder.Property(w => w.MiscFeeAmount).IsRequired(false);
            builder.Property(w => w.OtherFeeAmount).IsRequired(false);
            builder.Property(w => w.OtherFeeReasonDescription).IsRequired(false).HasMaxLength(500);
            // PromotionId allows 500 characters, ten times the other id columns.
            builder.Property(w => w.PromotionId).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.PromotionType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.PromotionAmount).IsRequired(false);

            builder.Property(w => w.DirectPaymentType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.DirectPaymentAmount).IsRequired(false);
            // This mapping declares no index besides the primary key on Id, so filters on
            // SettlementId or OrderId get no index from here.
            builder.Property(w => w.OtherAmount).IsRequired(false);

        }
    }
}
