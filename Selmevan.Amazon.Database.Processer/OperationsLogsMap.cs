/*
 * Configures the OperationsLogs table for operation log entries. It gets an identity key from 1
 * stepping by 1, a required Type and CreateTime, and optional Content, TaskName, TaskParam and
 * ShopName columns capped at lengths of 5000, 50, 500 and 50.
 */
namespace Selmevan.Amazon.Database.Processer
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using Selmevan.Amazon.Entity;

    public class OperationsLogsMap : IEntityTypeConfiguration<OperationsLogs>
    {
        public void Configure(EntityTypeBuilder<OperationsLogs> builder)
        {
            builder.ToTable("OperationsLogs");
            builder.HasKey(w => w.Id);
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.Content).IsRequired(false).HasMaxLength(5000);
            builder.Property(w => w.Type).IsRequired(true);
            builder.Property(w => w.TaskName).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.TaskParam).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ShopName).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CreateTime).IsRequired(true);

        }
    }
}
