/*
 * Configures how Money rows are stored: the Moneys table, an identity key starting at 1 and
 * stepping by 1, and optional CurrencyCode and Amount columns with a maximum length of 50 each.
 */
namespace Selmevan.Amazon.Database.Processer
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using Selmevan.Amazon.Entity;

    public class MoneyMap : IEntityTypeConfiguration<Money>
    {
        public void Configure(EntityTypeBuilder<Money> builder)
        {
            builder.ToTable("Moneys");
            builder.HasKey(w => w.Id);
            builder.Property(w => w.Id).UseIdentityColumn(1, 1);
            builder.Property(w => w.CurrencyCode).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.Amount).IsRequired(false).HasMaxLength(50);
        }
    }
}
