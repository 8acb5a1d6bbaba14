/*
 * Maps the FBA report request record to its own table, keyed on shop name plus report type, so
 * each shop holds one row per report type. Every column is NOT NULL.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class FBAReportRequestRecordMap : IEntityTypeConfiguration<FBAReportRequestRecord>
    {
        public void Configure(EntityTypeBuilder<FBAReportRequestRecord> builder)
        {
            builder.ToTable("FBAReportRequestRecords");
            // With this key, a later request for the same shop and report type must update the
            // existing row's Guid and dates instead of inserting another.
            builder.HasKey(w => new { ShopName = w.ShopName, FBAReportType = w.FBAReportType });

            builder.Property(w => w.ShopName).IsRequired(true);
            builder.Property(w => w.FBAReportType).IsRequired(true).HasMaxLength(50);
            // The Guid column allows up to 200 characters.
            builder.Property(w => w.Guid).IsRequired(true).HasMaxLength(200);
            builder.Property(w => w.SubmitDate).IsRequired(true);
            builder.Property(w => w.CompleteDate).IsRequired(true);
        }
    }
}
