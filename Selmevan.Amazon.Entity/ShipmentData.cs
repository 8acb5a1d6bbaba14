/*
 * Holds one inbound shipment as stored per shop: its id, name, destination centre, status, prep
 * and box settings, and the int AddressId of its ship-from address.
 */
namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 发货数据
    /// </summary>
    public class ShipmentData : BaseEntity
    {
        public string ShipmentId { get; set; }
        public string ShipmentName { get; set; }
        public string DestinationFulfillmentCenterId { get; set; }
        /// <summary>
        /// ShipmentDataService.GetShipmentDataForStatus compares this as a plain string against a
        /// list of statuses to leave out.
        /// </summary>
        public string ShipmentStatus { get; set; }
        public string LabelPrepType { get; set; }
        public bool AreCasesRequired { get; set; }
        public string BoxContentsSource { get; set; }
        public int AddressId { get; set; }
        public string ShopName { get; set; }
    }
}
