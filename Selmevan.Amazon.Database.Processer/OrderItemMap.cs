/*
 * Maps the OrderItem entity to the OrderItem table for Entity Framework Core. EF Core calls
 * Configure once while it builds the model for a context that applies this configuration. The key,
 * the nullability, the length caps and the index set here then shape migrations and the generated
 * SQL. Nothing here runs per query or per save, so a change only reaches the database through a
 * new migration or a newly created database. Nearly every column is optional, so partly filled
 * item records can be stored. Only AmazonOrderId, CreateTime, UpdateTime and ServerName are
 * required, apart from the key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer
{
     public class OrderItemMap : IEntityTypeConfiguration<OrderItem>
    {
        public void Configure(EntityTypeBuilder<OrderItem> builder)
        {
            // The table name is given explicitly instead of coming from the DbSet property name,
            // so renaming the set leaves the table name unchanged.
            builder.ToTable("OrderItem");

            // OrderItemId is the primary key, so each row needs a distinct, non-null value.
            builder.HasKey(w => w.OrderItemId);

            // AmazonOrderId is the column that ties an item to its order. It is NOT NULL, so
            // inserting an item without it fails in the database. Its 50-character cap matches the
            // column of the same name on the Orders table.
            builder.Property(w => w.AmazonOrderId).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.Asin).IsRequired(false).HasMaxLength(50);
            // A property marked IsRequired(false) with no HasMaxLength becomes a nullable column
            // whose size is the provider's default for its CLR type.
            builder.Property(w => w.SellerSKU).IsRequired(false);
            builder.Property(w => w.Title).IsRequired(false);
            builder.Property(w => w.QuantityOrdered).IsRequired(false);
            builder.Property(w => w.QuantityShipped).IsRequired(false);
            builder.Property(w => w.NumberOfItems).IsRequired(false);
            builder.Property(w => w.PointsNumber).IsRequired(false);
            builder.Property(w => w.MoneyPointsNumberId).IsRequired(false);
            builder.Property(w => w.MoneyItemPrice).IsRequired(false);
            builder.Property(w => w.MoneyShippingPrice).IsRequired(false);
            builder.Property(w => w.MoneyGiftWrapPrice).IsRequired(false);
            builder.Property(w => w.MoneyItemTax).IsRequired(false);
            builder.Property(w => w.MoneyShippingTax).IsRequired(false);
            builder.Property(w => w.MoneyGiftWrapTax).IsRequired(false);
            builder.Property(w => w.MoneyShippingDiscount).IsRequired(false);
            builder.Property(w => w.MoneyShippingDiscountTax).IsRequired(false);
            builder.Property(w => w.MoneyPromotionDiscount).IsRequired(false);
            builder.Property(w => w.MoneyPromotionDiscountTax).IsRequired(false);
            builder.Property(w => w.MoneyCodFee).IsRequired(false);
            builder.Property(w => w.MoneyCodFeeDiscount).IsRequired(false);
            // PromotionIds gets 500 characters, ten times the 50 given to most identifier columns,
            // so it has room for longer text than a single id.
            builder.Property(w => w.PromotionIds).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.DeemedResellerCategory).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.IossNumber).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsGift).IsRequired(false);
            builder.Property(w => w.GiftMessageText).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.GiftWrapLevel).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.BuyerSelectedInvoiceCategory).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.InvoiceTitle).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.InvoiceInformation).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ConditionNote).IsRequired(false).HasMaxLength(2000);
            builder.Property(w => w.ConditionId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ConditionSubtypeId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ScheduledDeliveryStartDate).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ScheduledDeliveryEndDate).IsRequired(false).HasMaxLength(50);


            builder.Property(w => w.PriceDesignation).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.CustomizedURL).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Model).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ResponsibleParty).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.SerialNumberRequired).IsRequired(false);
            builder.Property(w => w.IsTransparency).IsRequired(false);
            builder.Property(w => w.StoreChainStoreId).IsRequired(false).HasMaxLength(50);


            // These three columns are NOT NULL with no default set in this mapping, so the code
            // that saves items must fill them itself.
            builder.Property(w => w.CreateTime).IsRequired(true);
            builder.Property(w => w.UpdateTime).IsRequired(true);
            builder.Property(w => w.ServerName).IsRequired(true);

            builder.Property(w => w.ShopName).IsRequired(false);


            // This composite index is non-unique and puts ShopName first. It serves filters on
            // ShopName alone or on ShopName plus AmazonOrderId, but a filter on AmazonOrderId
            // alone cannot seek on it. Rows with the same pair can be saved more than once.
            builder.HasIndex(x => new { x.ShopName, x.AmazonOrderId });

        }
    }
}
