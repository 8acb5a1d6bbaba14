/*
 * Wrapper holding the items of an inbound shipment.
 */
using System.Collections.Generic;

namespace Selmevan.Amazon.Entity.ViewData
{
    public class ShipmentDataItemViewData : ViewDataBase
    {
        public List<FBAInboundServiceMWS.Model.InboundShipmentItem> ItemData { get; set; }
    }
}
