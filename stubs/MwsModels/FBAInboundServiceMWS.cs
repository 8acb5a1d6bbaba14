// Stand-in for the model classes of the marketplace's FBA inbound client library
// (namespace FBAInboundServiceMWS.Model), which no package registry serves. Plain classes with only
// the members the project reads; Newtonsoft.Json fills them from the seller API's JSON (inbound
// shipments and their items, PascalCase property names as the API sends them).
using System.Collections.Generic;

namespace FBAInboundServiceMWS.Model
{
    public class InboundShipmentInfo
    {
        public string ShipmentId { get; set; }

        public string ShipmentName { get; set; }

        public Address ShipFromAddress { get; set; }

        public string DestinationFulfillmentCenterId { get; set; }

        public string ShipmentStatus { get; set; }

        public string LabelPrepType { get; set; }

        public bool AreCasesRequired { get; set; }

        public string BoxContentsSource { get; set; }
    }

    public class Address
    {
        public string Name { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string DistrictOrCounty { get; set; }

        public string City { get; set; }

        public string StateOrProvinceCode { get; set; }

        public string CountryCode { get; set; }

        public string PostalCode { get; set; }
    }

    public class InboundShipmentItem
    {
        public string ShipmentId { get; set; }

        public string SellerSKU { get; set; }

        public string FulfillmentNetworkSKU { get; set; }

        public decimal QuantityShipped { get; set; }

        public decimal QuantityReceived { get; set; }

        public decimal QuantityInCase { get; set; }

        public string ReleaseDate { get; set; }
    }
}
