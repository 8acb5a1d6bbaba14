/*
 * Maps AllListingsRepost to the AllListingsReposts table, keyed by shop and seller SKU together.
 * Apart from the key and the last three columns, every column is optional, and most text columns
 * are capped at 50 characters, with wider limits for a few.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity.Report;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class AllListingsRepostMap : IEntityTypeConfiguration<AllListingsRepost>
    {
        public void Configure(EntityTypeBuilder<AllListingsRepost> builder)
        {
            builder.ToTable("AllListingsReposts");
            // The composite key lets the same SellerSku appear under different shops, but a second
            // row with the same ShopID and SellerSku pair clashes with the first, either in the
            // change tracker or on save. Key columns are non-nullable whatever the property
            // settings say.
            builder.HasKey(w => new { w.ShopID , w.SellerSku});
            builder.Property(w => w.ShopID).IsRequired();
            builder.Property(w => w.SellerSku).IsRequired().HasMaxLength(50);
            builder.Property(w => w.ItemName).IsRequired(false).HasMaxLength(300);
            // ItemDescription gets no length, so its column width follows EF Core conventions; for
            // a string on SQL Server that means an unbounded column.
            builder.Property(w => w.ItemDescription).IsRequired(false);
            builder.Property(w => w.ListingId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Price).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Quantity).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.OpenDate).IsRequired(false).HasMaxLength(50);
            // Image addresses run well past 50 characters, so this column takes up to 500.
            builder.Property(w => w.ImageUrl).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ItemIsMarketplace).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ProductIdType).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ZshopShippingFee).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ItemNote).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ItemCondition).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ZshopCategory1).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ZshopBrowsePath).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ZshopStorefrontFeature).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Asin1).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Asin2).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Asin3).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.WillShipInternationally).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ExpeditedShipping).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ZshopBoldface).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ProductId).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.BidForFeaturedPlacement).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.AddDelete).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.PendingQuantity).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.FulfillmentChannel).IsRequired(false).HasMaxLength(50);
            // MerchantShippingGroup allows 100 characters, and ItemNote above allows 500; every
            // other capped column stops at 50.
            builder.Property(w => w.MerchantShippingGroup).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.Status).IsRequired(false).HasMaxLength(50);
            // These three columns must have a value on every insert. ServerName and ShopName get
            // no length cap, so their width follows conventions.
            builder.Property(w => w.CreateDate).IsRequired();
            builder.Property(w => w.ServerName).IsRequired();
            builder.Property(w => w.ShopName).IsRequired();
        }
    }
}
