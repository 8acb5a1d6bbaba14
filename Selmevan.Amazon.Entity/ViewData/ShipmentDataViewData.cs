/*
 * Wrapper holding a list of inbound shipment records.
 */
using System.Collections.Generic;

namespace Selmevan.Amazon.Entity.ViewData
{
    public class ShipmentDataViewData : ViewDataBase
    {
        public List<FBAInboundServiceMWS.Model.InboundShipmentInfo> ShipmentData { get; set; }
    }
}
