/*
 * Maps the Order entity to the Orders table for Entity Framework Core, setting its primary key,
 * which columns are nullable, the string length caps and one lookup index. EF Core reads Configure
 * while it builds the model for a context that applies this configuration. The settings reach the
 * database through migrations and shape the SQL that EF Core generates. Most order fields are
 * optional. Id, ShippingAddressId, SellerId, AmazonOrderId, CreateTime, UpdateTime and ServerName
 * are required.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer
{
    public class OrderMap : IEntityTypeConfiguration<Order>
    {
        public void Configure(EntityTypeBuilder<Order> builder)
        {
            // The table name "Orders" is set explicitly, so it does not follow the entity name or
            // the DbSet name.
            builder.ToTable("Orders");

            builder.HasKey(w => w.Id);

            // Id is already the key above, and EF Core treats key properties as required. This
            // call restates that and adds no other constraint.
            builder.Property(w => w.Id).IsRequired(true);
            builder.Property(w => w.SellerOrderId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.PurchaseDate).IsRequired(false);
            builder.Property(w => w.LastUpdateDate).IsRequired(false);
            builder.Property(w => w.OrderStatus).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.FulfillmentChannel).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.SalesChannel).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OrderChannel).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ShipServiceLevel).IsRequired(false).HasMaxLength(50);
            // ShippingAddressId is NOT NULL, so every saved order needs a value. This mapping adds
            // no relationship or check on what the value refers to.
            builder.Property(w => w.ShippingAddressId).IsRequired(true);
       
       
            builder.Property(w => w.CurrencyCode).IsRequired(false).HasMaxLength(50);
            // Amount and CurrencyCode are each optional on their own, so a row can hold an amount
            // with no currency, or a currency with no amount.
            builder.Property(w => w.Amount).IsRequired(false);
            
            builder.Property(w => w.NumberOfItemsShipped).IsRequired(false);
            builder.Property(w => w.NumberOfItemsUnshipped).IsRequired(false);
            builder.Property(w => w.PaymentMethod).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.PaymentMethodDetails).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.MarketplaceId).IsRequired(false).HasMaxLength(50);
         
            // BuyerName has a 50-character cap, while BuyerCounty has no length setting and takes
            // the provider's default size.
            builder.Property(w => w.BuyerName).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.BuyerCounty).IsRequired(false);

           
            builder.Property(w => w.ShipmentServiceLevelCategory).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ShippedByAmazonTFM).IsRequired(false);
            builder.Property(w => w.TfmShipmentStatus).IsRequired(false);
            builder.Property(w => w.EasyShipShipmentStatus).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CbaDisplayableShippingLabel).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OrderType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.EarliestShipDate).IsRequired(false);
            builder.Property(w => w.LatestShipDate).IsRequired(false);
            builder.Property(w => w.EarliestDeliveryDate).IsRequired(false);
            builder.Property(w => w.LatestDeliveryDate).IsRequired(false);
            builder.Property(w => w.IsBusinessOrder).IsRequired(false);
            builder.Property(w => w.PurchaseOrderNumber).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsPrime).IsRequired(false);
            builder.Property(w => w.IsGlobalExpressEnabled).IsRequired(false);
            builder.Property(w => w.IsPremiumOrder).IsRequired(false);
            builder.Property(w => w.ReplacedOrderId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsReplacementOrder).IsRequired(false);
            builder.Property(w => w.PromiseResponseDueDate).IsRequired(false);
            builder.Property(w => w.IsEstimatedShipDateSet).IsRequired(false);
            builder.Property(w => w.IsSoldByAB).IsRequired(false);
            builder.Property(w => w.IsISPU).IsRequired(false);

            // SellerId and AmazonOrderId are both NOT NULL with 50-character caps, and together
            // they form the index below.
            builder.Property(w => w.SellerId).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.AmazonOrderId).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.CreateTime).IsRequired(true);
            builder.Property(w => w.UpdateTime).IsRequired(true);
            // Here ServerName and ShopName are capped at 50 characters, while the OrderItem
            // mapping gives them no cap. A value that fits an item row can therefore be too long
            // for an order row.
            builder.Property(w => w.ServerName).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.ShopName).IsRequired(false).HasMaxLength(50);


            // This index is non-unique and led by SellerId. It speeds filters on the seller, or on
            // the seller plus AmazonOrderId, but nothing stops the same pair from being saved
            // twice.
            builder.HasIndex(x => new { x.SellerId, x.AmazonOrderId });

        }
    }
}
