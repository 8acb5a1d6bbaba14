/*
 * Maps AmazonShop to the AmazonShops table with an identity ShopId. The identity and creation
 * columns are required. The authorization, update, token and remaining detail columns are
 * optional, so a shop row can be saved before any of them has a value.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class AmazonShopMap : IEntityTypeConfiguration<AmazonShop>
    {
        public void Configure(EntityTypeBuilder<AmazonShop> builder)
        {
            builder.ToTable("AmazonShops");
            builder.HasKey(w => w.ShopId);
            builder.Property(w => w.ShopId).UseIdentityColumn();
            builder.Property(w => w.ShopName).IsRequired().HasMaxLength(50);
            builder.Property(w => w.DisplayName).IsRequired().HasMaxLength(50);
            builder.Property(w => w.SellerID).IsRequired().HasMaxLength(50);
            builder.Property(w => w.EndpointId).IsRequired();
            builder.Property(w => w.IsEnable).IsRequired();
            builder.Property(w => w.CreateUser).IsRequired().HasMaxLength(50);
            builder.Property(w => w.CreateDate).IsRequired();
            // The authorization and update user/date pairs are configured independently, so either
            // half of a pair may be null without the other.
            builder.Property(w => w.AuthorizationUser).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.AuthorizationDate).IsRequired(false);
            builder.Property(w => w.UpdateUser).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.UpdateDate).IsRequired(false);
            builder.Property(w => w.Remark).IsRequired(false).HasMaxLength(100);
            builder.Property(w => w.AccessTokenExpiresData).IsRequired(false);
            // RefreshToken and SaleCharges take up to 500 characters and EasyWarehouseAccount
            // takes 200. These are wider than the 50-character cap on the other text columns, and
            // Remark allows 100.
            builder.Property(w => w.RefreshToken).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.SaleCharges).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.EasyWarehouseAccount).IsRequired(false).HasMaxLength(200);
        }
    }
}
