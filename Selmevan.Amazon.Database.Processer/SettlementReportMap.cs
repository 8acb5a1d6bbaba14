/*
 * Maps the SettlementReport entity to the SettlementReport table; EF Core runs Configure while
 * building the model once this configuration is applied. The report id, shop, creation date and
 * server name must be present, while the period dates, deposit date, total and currency may be
 * null.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selmevan.Amazon.Database.Processer
{
    /// <summary>
    /// SettlementReport和配置文件的映射关系
    /// </summary>
    public class SettlementReportMap : IEntityTypeConfiguration<Selmevan.Amazon.Entity.SettlementReport>
    {
        /// <summary>
        /// 映射数据库
        /// </summary>
        /// <param name="builder"></param>
        public void Configure(EntityTypeBuilder<Selmevan.Amazon.Entity.SettlementReport> builder)
        {
            builder.ToTable("SettlementReport");
            // The key is a string with no identity setting, so the inserting code must supply each
            // settlement id.
            builder.HasKey(w => w.SettlementId);
            builder.Property(w => w.SettlementId).HasMaxLength(50);
            builder.Property(w => w.ReportId).IsRequired().HasMaxLength(50);
            builder.Property(w => w.SettlementStartDate).IsRequired(false);
            builder.Property(w => w.SettlementEndDate).IsRequired(false);
            builder.Property(w => w.DepositDate).IsRequired(false);
            builder.Property(w => w.TotalAmount).IsRequired(false);
            builder.Property(w => w.Currency).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.ShopID).IsRequired();
            builder.Property(w => w.CreateDate).IsRequired();
            builder.Property(w => w.ServerName).IsRequired().HasMaxLength(50);

        }
    }
}
