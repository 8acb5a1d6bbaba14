/*
 * Maps FBAPlanStockOut to the JXC_FBAPlanStockOut table, keyed by the plan number string. Planned
 * and actual counts, weights and volumes are required, while the logistics, follow-up user and
 * stage-date columns are optional. Several dates use SQL Server's date type and keep no time of
 * day.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Database.ERP.Maps
{
    public class FBAPlanStockOutMap : IEntityTypeConfiguration<FBAPlanStockOut>
    {
        public void Configure(EntityTypeBuilder<FBAPlanStockOut> builder)
        {
            builder.ToTable("JXC_FBAPlanStockOut");

            // Each plan number is one row, and since PlanNo is a caller-supplied string up to 50
            // characters, no key is generated.
            builder.HasKey(p => p.PlanNo);//主键 


            builder.Property(p => p.PlanNo).HasMaxLength(50).IsRequired();
          
            // StockOutNo is optional, so a plan row can exist without a stock-out number.
            builder.Property(p => p.StockOutNo).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.AccountNo).HasMaxLength(50).IsRequired();
            builder.Property(p => p.ShippingMethod).IsRequired();
            // A date column keeps only the calendar day. For example, a PlanDeliveryDate holding
            // 14:30 on some day reads back as midnight of that day.
            builder.Property(p => p.PlanDeliveryDate).HasColumnType("date").IsRequired();
            builder.Property(p => p.TransitWarehouseId).IsRequired();
            builder.Property(p => p.HeadWay).IsRequired();
            builder.Property(p => p.LogisticsType).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.LogisticsNo).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.FBAWarehouseCode).HasMaxLength(50).IsRequired(false);
            // The planned figures (PlanMSKUCount, PlanQty, ForecastWeight, ForecastVolume) and the
            // actual figures (ActualMSKUCount, ActualShipmentQty, ActualWeight, ActualVolume) are
            // all required. A row needs actual values even before anything has shipped.
            builder.Property(p => p.PlanMSKUCount).IsRequired();
            builder.Property(p => p.PlanQty).IsRequired();
            builder.Property(p => p.ActualMSKUCount).IsRequired();
            builder.Property(p => p.ActualShipmentQty).IsRequired();
            builder.Property(p => p.ForecastWeight).IsRequired();
            builder.Property(p => p.ForecastVolume).IsRequired();
            builder.Property(p => p.ActualWeight).IsRequired();
            builder.Property(p => p.ActualVolume).IsRequired();
            builder.Property(p => p.Remark).HasMaxLength(300).IsRequired(false);
            builder.Property(p => p.Status).IsRequired();
            builder.Property(p => p.CreateUser).HasMaxLength(50).IsRequired();
            builder.Property(p => p.UpdateUser).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.PurchaseUser).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.DeliveryUser).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.EndUser).HasMaxLength(50).IsRequired(false);
            builder.Property(p => p.CreateDate).IsRequired();
            // Unlike CreateDate, these user-stage dates are nullable and keep their time of day
            // because no date column type is set.
            builder.Property(p => p.PurchaseConfirmDate).IsRequired(false);
            builder.Property(p => p.DeliveryDate).IsRequired(false);
            builder.Property(p => p.EndDate).IsRequired(false);
            builder.Property(p => p.InvalidDate).IsRequired(false);
            builder.Property(p => p.UpdateDate).IsRequired(false);
            builder.Property(p => p.ShippingDistribution).HasMaxLength(300).IsRequired(false);         
            // ToWarehouseDate, DepartureDate and ToPortDate use the date type like
            // PlanDeliveryDate, so any time part is lost.
            builder.Property(p => p.ToWarehouseDate).HasColumnType("date").IsRequired(false);
            builder.Property(p => p.OrderNo).HasMaxLength(100).IsRequired(false);
            builder.Property(p => p.BillLadingNo).HasMaxLength(100).IsRequired(false);
            // ContainerType and DeparturePort set no length or column type, so their columns
            // follow EF's default mapping for the entity property types.
            builder.Property(p => p.ContainerType).IsRequired(false);
            builder.Property(p => p.DeparturePort).IsRequired(false);
            builder.Property(p => p.DepartureDate).HasColumnType("date").IsRequired(false);
            builder.Property(p => p.ToPortDate).HasColumnType("date").IsRequired(false);
        }
    }
}
