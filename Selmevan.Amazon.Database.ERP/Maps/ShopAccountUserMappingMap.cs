/*
 * Maps ShopAccountUserMapping to the ShopAccountUserMappings table with a bigint identity ID. Each
 * row links a platform and account pair to an ERP login name, along with audit fields.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Database.ERP.Maps
{
    public class ShopAccountUserMappingMap : IEntityTypeConfiguration<ShopAccountUserMapping>
    {
        public void Configure(EntityTypeBuilder<ShopAccountUserMapping> builder)
        {
            builder.ToTable("ShopAccountUserMappings");
            // There is no HasKey call, so EF's naming convention picks ID as the primary key.
            builder.Property(p => p.ID)
                   .HasColumnType("bigint")
                   .UseIdentityColumn(1, 1); // identity(1,1)
            builder.Property(p => p.Platform).HasMaxLength(50).IsRequired();
            builder.Property(p => p.AccountNo).HasMaxLength(50).IsRequired();
            // LoginName uses the same 40-character cap as the ErpUsers key, but no relationship or
            // foreign key is configured here.
            builder.Property(p => p.LoginName).HasMaxLength(40).IsRequired();
            builder.Property(p => p.CreateUser).HasMaxLength(50).IsRequired();
            builder.Property(p => p.CreateDate).IsRequired();
            builder.Property(p => p.UpdateUser).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.UpdateDate).IsRequired(false);
            
        }
    }
}
