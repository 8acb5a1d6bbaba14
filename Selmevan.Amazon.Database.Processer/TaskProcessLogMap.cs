/*
 * Maps the TaskProcessLog entity to the TaskProcessLog table with a database-generated integer id,
 * optional task name, parameter and shop name, and required create and update times.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// 任务处理日志文件
    /// </summary>
    public class TaskProcessLogMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.TaskProcessLog>
    {
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.TaskProcessLog> builder)
        {
            builder.ToTable("TaskProcessLog");
            builder.HasKey(w => w.Id);
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.TaskName).IsRequired(false).HasMaxLength(50);
            // No max length is set, so the task parameter goes into an unbounded string column.
            builder.Property(w => w.TaskParam).IsRequired(false);
            builder.Property(w => w.ShopName).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.CreateTime).IsRequired();
            builder.Property(w => w.UpdateTime).IsRequired();
            builder.Property(w => w.ShopName).IsRequired(false).HasMaxLength(50);
        }
    }
}
