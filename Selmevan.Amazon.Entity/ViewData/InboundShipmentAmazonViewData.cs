/*
 * Warehouse code, distribution and status of an inbound shipment, all as text.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    public class InboundShipmentAmazonViewData
    {
        public string FBAWarehouseCode { get; set; }

        public string ShippingDistribution { get; set; }

        public string ShipmentStatus { get; set; }
    }
}
