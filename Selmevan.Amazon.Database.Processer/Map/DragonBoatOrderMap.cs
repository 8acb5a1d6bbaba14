/*
 * Maps the DragonBoatOrder entity onto the DragonBoatOrders table for Entity Framework Core. It
 * sets the primary key, decides which columns may hold null, and caps the length of some text
 * columns. Configure runs while EF Core builds the model, so any change here alters the schema the
 * context expects.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Selmevan.Amazon.Entity.DragonBoat;

namespace Selmevan.Amazon.Database.Processer.Map
{
    public class DragonBoatOrderMap : IEntityTypeConfiguration<DragonBoatOrder>
    {
        public void Configure(EntityTypeBuilder<DragonBoatOrder> builder)
        {
            //table
            builder.ToTable("DragonBoatOrders");

            // PlanNo alone identifies an order, so every stored PlanNo must be unique, and any
            // lookup by key goes through it.
            builder.HasKey(w => w.PlanNo);
            builder.Property(w => w.PlanNo).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.AccountMachineId).IsRequired(true);
            // BLNO, FBAPlanNo, PoNumber and CategoryName get a 500 cap. Single identifiers such as
            // ContainerNo and StockInOrderNo get 50.
            builder.Property(w => w.BLNO).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.ContainerNo).IsRequired(false).HasMaxLength(50);
            // EF Core accepts IsRequired(false) only on properties whose type can hold null. The
            // weights, volumes, amounts, day counts and times set as optional below must therefore
            // stay nullable in the entity; making one non-nullable makes model building throw.
            builder.Property(w => w.StuffingType).IsRequired(false);
            builder.Property(w => w.PortOfDeparture).IsRequired(false);
            builder.Property(w => w.GoalWarehouseCode).IsRequired(false);
            builder.Property(w => w.StockInOrderNo).IsRequired(false).HasMaxLength(50);
            builder.Property(w => w.NoWalkReason).IsRequired(false).HasMaxLength(200);
            builder.Property(w => w.FBAPlanNo).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.PoNumber).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.CategoryName).IsRequired(false).HasMaxLength(500);
            builder.Property(w => w.Number).IsRequired(false);
            builder.Property(w => w.BookingGrossWeight).IsRequired(false);
            builder.Property(w => w.BookingVolume).IsRequired(false);
            builder.Property(w => w.WarehousingGrossWeight).IsRequired(false);
            builder.Property(w => w.WarehousingVolume).IsRequired(false);
            builder.Property(w => w.EstimatedAmount).IsRequired(false);
            builder.Property(w => w.BlockingAmount).IsRequired(false);
            builder.Property(w => w.RealityAmount).IsRequired(false);
            builder.Property(w => w.PortCharges).IsRequired(false);
            builder.Property(w => w.Tariff).IsRequired(false);
            builder.Property(w => w.SailToArrivalPortDay).IsRequired(false);
            builder.Property(w => w.ArrivalPortToDeliveryDay).IsRequired(false);
            builder.Property(w => w.SailToDeliveryDay).IsRequired(false);
            // Besides PlanNo and AccountMachineId, CreateTime and CreateUser are the only required
            // columns, so every saved order must carry both.
            builder.Property(w => w.CreateTime).IsRequired(true);
            builder.Property(w => w.CreateUser).IsRequired(true).HasMaxLength(50);
            builder.Property(w => w.OrderTime).IsRequired(false);
            builder.Property(w => w.ShippingSpaceTime).IsRequired(false);
            builder.Property(w => w.DepartureTime).IsRequired(false);
            builder.Property(w => w.PortOfDischargeTime).IsRequired(false);
            builder.Property(w => w.DeliveryTime).IsRequired(false);
            builder.Property(w => w.ArriveWarehouseTime).IsRequired(false);
            builder.Property(w => w.UpdateTime).IsRequired(false);
            builder.Property(w => w.IsCrawlException).IsRequired(false);
           
        }
    }
}
