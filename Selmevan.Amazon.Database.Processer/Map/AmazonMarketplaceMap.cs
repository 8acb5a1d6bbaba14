/*
 * Maps AmazonMarketplace to the AmazonMarketplaces table with an identity Id and every column
 * required, text columns capped at 50 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class AmazonMarketplaceMap : IEntityTypeConfiguration<AmazonMarketplace>
    {
        public void Configure(EntityTypeBuilder<AmazonMarketplace> builder)
        {
            builder.ToTable("AmazonMarketplaces");
            builder.HasKey(w => w.Id);
            // Id is generated by the database on insert.
            builder.Property(w => w.Id).UseIdentityColumn();
            builder.Property(w => w.CountryCode).IsRequired().HasMaxLength(50);
            builder.Property(w => w.CountryName).IsRequired().HasMaxLength(50);
            builder.Property(w => w.IsEnable).IsRequired();
            builder.Property(w => w.MarketplaceId).IsRequired().HasMaxLength(50);
            // EndpointId is set up here only as a required column; this map declares no
            // relationship for it.
            builder.Property(w => w.EndpointId).IsRequired();
            builder.Property(w => w.OperationUser).IsRequired().HasMaxLength(50);
            builder.Property(w => w.OperationDate).IsRequired();
        }
    }
}
