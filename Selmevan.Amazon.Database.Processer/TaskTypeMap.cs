/*
 * Maps the TaskType entity to the TaskType table with an identity key, a required enable flag and
 * an optional task name of up to 500 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    public class TaskTypeMap:IEntityTypeConfiguration<Selmevan.Amazon.Entity.TaskType>
    {
        /// <summary>
        /// 与配置表的映射
        /// </summary>
        /// <param name="builder"></param>
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.TaskType> builder)
        {
            //映射表             
            builder.ToTable("TaskType");
            //设置主键
            builder.HasKey(w => w.Id);
            // The database numbers task types 1, 2, 3 and so on as they are inserted.
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.IsEnable).IsRequired();    
            builder.Property(w => w.TaskName).IsRequired(false).HasMaxLength(500);
        }
    }
}
