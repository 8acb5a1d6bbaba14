/*
 * Maps AccountMachine rows to the AccountMachines table, with an identity key and length caps on
 * its text columns. EF Core runs Configure while building the model once this configuration is
 * applied to it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity.DragonBoat;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class AccountMachineMap : IEntityTypeConfiguration<AccountMachine>
    {
        public void Configure(EntityTypeBuilder<AccountMachine> builder)
        {
            builder.ToTable("AccountMachines");
            builder.HasKey(w => w.Id);
            // UseIdentityColumn is a SQL Server setting: the database assigns Id on insert, so new
            // entities leave it unset.
            builder.Property(w => w.Id).UseIdentityColumn();
            builder.Property(w => w.MachineNumber).IsRequired().HasMaxLength(50);
            builder.Property(w => w.MachineName).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.IsEnable).IsRequired();
            builder.Property(w => w.AccountMachineGuid).IsRequired().HasMaxLength(200);
            builder.Property(w => w.ServiceExecuteTime).IsRequired(false);
            builder.Property(w => w.CreateUser).IsRequired().HasMaxLength(50);
            builder.Property(w => w.CreateTime).IsRequired();
        }
    }
}
