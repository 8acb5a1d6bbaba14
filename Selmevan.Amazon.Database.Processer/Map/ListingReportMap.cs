using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    /// <summary>
    /// ListingReport has no key of its own, so the table gets an identity column Id that the
    /// bulk load leaves to the database.
    /// </summary>
    public class ListingReportMap : IEntityTypeConfiguration<ListingReport>
    {
        public void Configure(EntityTypeBuilder<ListingReport> builder)
        {
            builder.ToTable("ListingReport");
            builder.Property<int>("Id").UseIdentityColumn(1, 1);
            builder.HasKey("Id");
        }
    }
}
