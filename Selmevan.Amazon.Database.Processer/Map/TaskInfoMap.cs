/*
 * Maps TaskInfo to the TaskInfo table with an integer key that the database generates.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class TaskInfoMap : IEntityTypeConfiguration<TaskInfo>
    {
        public void Configure(EntityTypeBuilder<TaskInfo> builder)
        {
            builder.ToTable("TaskInfo");
            builder.HasKey(w => w.TaskInfoId);
            // The database assigns TaskInfoId on insert, starting at 1 and adding 1 each time, so
            // new tasks are added without setting it.
            builder.Property(w => w.TaskInfoId).UseIdentityColumn(1, 1);
            // ShopID is optional, so a task row need not belong to any shop.
            builder.Property(w => w.ShopID).IsRequired(false);
            builder.Property(w => w.ParamsClassType).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ParamsString).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.CreateData).IsRequired(true);
            builder.Property(w => w.TaskTypeId).IsRequired(true);
            builder.Property(w => w.IsEnable).IsRequired(true);
        }
    }
}
