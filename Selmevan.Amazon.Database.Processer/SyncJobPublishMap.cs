/*
 * Maps the SyncJobPublish entity to the SyncJobPublish table with a database-generated job id.
 * Name, description, detail class name and the boolean flags are required, while the cron string,
 * remark and running flag may be null.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// SyncJobPublish和配置文件的 映射关系
    /// </summary>
    public class SyncJobPublishMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.SyncJobPublish>
    {
        /// <summary>
        /// 与配置表的映射
        /// </summary>
        /// <param name="builder"></param>
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.SyncJobPublish> builder)
        {
            //映射表             
            builder.ToTable("SyncJobPublish");
            //设置主键
            builder.HasKey(w => w.JobID);
            // Identity with seed 1 and step 1: the first job saved gets JobID 1 and the second
            // gets 2.
            builder.Property(w => w.JobID).UseIdentityColumn(1, 1);
            //创建日期
            builder.Property(w => w.CreateDate)
                .IsRequired();
            //是否全量刊登
            builder.Property(w => w.IsFull)
                .IsRequired();
            // Limited to 500 characters; a longer description makes the SQL Server insert fail.
            builder.Property(w => w.JobDescription)
                .IsRequired()
                .HasMaxLength(500);
            builder.Property(w => w.JobDetailClassName)
                .IsRequired();
            builder.Property(w => w.JobName)
                .IsRequired();
            // A null cron string is allowed, so a job row can be stored without a schedule value.
            builder.Property(w => w.CronString)
                .IsRequired(false);
            builder.Property(w => w.Enable)
                .IsRequired();
            builder.Property(w => w.Remark)
                .IsRequired(false);
            builder.Property(w => w.IsChangeAddMode)
                .IsRequired();
            // Optional, so this flag can be stored as null as well as true or false.
            builder.Property(w => w.IsRunning)
                .IsRequired(false);
        }
    }
}
