/*
 * Maps AmazonEndpoint to the AmazonEndpoints table with a database-generated EndpointId and every
 * other column required. Text columns are capped at 50 characters, except EndpointUrl at 200.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class AmazonEndpointMap : IEntityTypeConfiguration<AmazonEndpoint>
    {
        public void Configure(EntityTypeBuilder<AmazonEndpoint> builder)
        {
            builder.ToTable("AmazonEndpoints");
            builder.HasKey(w => w.EndpointId);
            // EndpointId comes from the database on insert, so callers leave it at its default
            // when adding an endpoint.
            builder.Property(w => w.EndpointId).UseIdentityColumn();
            builder.Property(w => w.SellingArea).IsRequired().HasMaxLength(50);
            builder.Property(w => w.AWSArea).IsRequired().HasMaxLength(50);
            builder.Property(w => w.EndpointUrl).IsRequired().HasMaxLength(200);
            builder.Property(w => w.IsEnable).IsRequired();
            builder.Property(w => w.OperationUser).IsRequired().HasMaxLength(50);
            builder.Property(w => w.OperationDate).IsRequired();
        }
    }
}
