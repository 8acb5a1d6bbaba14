/*
 * Maps ErpUser to the ErpUsers table with a string login name as the primary key. Most profile,
 * login-tracking and permission columns are optional, and each string column gets its own length
 * cap.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Database.ERP.Maps
{
    public class ErpUserMap : IEntityTypeConfiguration<ErpUser>
    {
        public void Configure(EntityTypeBuilder<ErpUser> builder)
        {
            builder.ToTable("ErpUsers");


            // A natural key, so no ID is generated. Changing a user's LoginName changes the row's
            // identity, and ShopAccountUserMappingMap stores LoginName with the same 40-character
            // cap.
            builder.HasKey(u => u.LoginName);//主键

            builder.Property(u => u.LoginName).HasMaxLength(40).IsRequired();
            builder.Property(u => u.CreateDate).IsRequired();
            builder.Property(u => u.DepartmentID).IsRequired();
            builder.Property(u => u.Enable).IsRequired();
            builder.Property(u => u.IsLock).IsRequired();
            // LastLoginDate, LastLoginErrorDate and LoginErrorNumber are all nullable. Login
            // tracking can therefore be empty for a user, and the entity properties must be
            // nullable types to match.
            builder.Property(u => u.LastLoginDate).IsRequired(false);
            builder.Property(u => u.LastLoginErrorDate).IsRequired(false);
            builder.Property(u => u.LoginErrorNumber).IsRequired(false);
            builder.Property(u => u.WorkNumber).HasMaxLength(200).IsRequired(false);
            builder.Property(u => u.Name).HasMaxLength(200).IsRequired(false);
            // Password is required and may hold up to 400 characters.
            builder.Property(u => u.Password).HasMaxLength(400).IsRequired();
            // The column type is set explicitly to int rather than left to convention.
            builder.Property(u => u.UserOrigin).HasColumnType("int").IsRequired();
            builder.Property(u => u.Remark).HasMaxLength(1000).IsRequired(false);
            builder.Property(u => u.CreateUser).HasMaxLength(200).IsRequired(false);
            builder.Property(u => u.UpdateDate).IsRequired(false);
            builder.Property(u => u.UpdateUser).HasMaxLength(200).IsRequired(false);
            // IsShopAuthority, IsCategorycontrol and IsSuppliercontrol are optional flags, so null
            // is stored as distinct from true or false.
            builder.Property(u => u.IsShopAuthority).IsRequired(false);
            builder.Property(u => u.IsCategorycontrol).IsRequired(false);
            builder.Property(u => u.IsSuppliercontrol).IsRequired(false);
            builder.Property(u => u.YC_UId).HasMaxLength(200).IsRequired(false);
            builder.Property(u => u.DingDingID).HasMaxLength(200).IsRequired(false);
            builder.Property(u => u.Unionid).HasMaxLength(200).IsRequired(false);
        }
    }
}
