/*
 * Maps AuthorizationLog to the AuthorizationLogs table. It uses a bigint identity key and
 * length-limited required columns for the object key, the operator record and the creator, while
 * the remark is optional.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Database.ERP.Maps
{
    public class AuthorizationLogMap : IEntityTypeConfiguration<AuthorizationLog>
    {
        public void Configure(EntityTypeBuilder<AuthorizationLog> builder)
        {
            builder.ToTable("AuthorizationLogs");
            // SQL Server identity with seed 1 and increment 1, so the first row gets ID 1, then 2,
            // and so on.
            builder.Property(p => p.ID).HasColumnType("bigint").UseIdentityColumn(1, 1);
            builder.HasKey(p => p.ID);
            builder.Property(p => p.ObjectKey).HasMaxLength(100).IsRequired();
            builder.Property(p => p.Remark).HasMaxLength(500).IsRequired(false);
            // The operator record JSON must fit in 200 characters.
            builder.Property(p => p.OperatorRecordJson).HasMaxLength(200).IsRequired();

            builder.Property(p => p.CreateUser).HasMaxLength(50).IsRequired();
            builder.Property(p => p.CreateDate).IsRequired();
        }
    }
}
