/*
 * Maps DragonBoatOrderHtml to the DragonBoatOrderHtmls table, keyed by PlanNo, which the caller
 * supplies because it is not generated.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity.DragonBoat;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class DragonBoatOrderHtmlMap : IEntityTypeConfiguration<DragonBoatOrderHtml>
    {
        public void Configure(EntityTypeBuilder<DragonBoatOrderHtml> builder)
        {
            builder.ToTable("DragonBoatOrderHtmls");
            builder.HasKey(w => w.PlanNo);
            builder.Property(w => w.PlanNo).IsRequired().HasMaxLength(50);
            // Content gets no explicit settings, so its type, length and nullability follow EF
            // Core conventions.
            builder.Property(w => w.Content);
        }
    }
}
