/*
 * Parameters that combine a time window with a shipment.
 */
namespace Selmevan.Amazon.Entity.RequestData
{
    /// <summary>
    /// Inherits from GetOrdersParam, so it also carries StartTime, EndTime and all BaseParam
    /// fields.
    /// </summary>
    public class ShipDataItemParam : GetOrdersParam
    {
        public string ShipmentId { get; set; }
    }
}
